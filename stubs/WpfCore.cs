// Stand-in for the UI framework's core (HSUCF.WPF.Core), which no package registry serves:
// its log calls, writing each line with its level to standard error.
namespace HSUCF.WPF.Core
{
    using System;

    public static class UcfContext
    {
        public static void LogInfo(string message)
        {
            Console.Error.WriteLine("INFO " + message);
        }

        public static void LogError(string message)
        {
            Console.Error.WriteLine("ERROR " + message);
        }
    }
}
