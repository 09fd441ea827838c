// Stand-in for GenLib.Utils.Logger of GenLib, the maker's general library: only the members RMSLib.AppData calls.
using System;

namespace GenLib.Utils
{
    public static class Logger
    {
        public static void Warn(String source, String message)
        {
            Write("WARN", source, message);
        }

        public static void Debug(String source, String message)
        {
            Write("DEBUG", source, message);
        }

        internal static void Write(String level, String source, String message)
        {
            Console.Error.WriteLine(String.Format("{0} [{1}] {2}", level, source, message));
        }
    }
}
