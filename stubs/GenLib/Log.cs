// Stand-in for GenLib.Utils.Log of GenLib, the maker's general library: only the member RMSLib.AppData calls.
using System;

namespace GenLib.Utils
{
    public static class Log
    {
        public static void Add(String message, String source)
        {
            Logger.Write("LOG", source, message);
        }
    }
}
