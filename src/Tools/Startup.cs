using System;
using System.Linq;

namespace CalriNia.Tools
{
    public static class Startup
    {
        /// <summary>
        /// True when the program was started with this word on its command line, case ignored.
        /// </summary>
        public static bool HasArg(string arg)
        {
            return Environment.GetCommandLineArgs().Skip(1).Any(x => string.Equals(x, arg, StringComparison.OrdinalIgnoreCase));
        }
    }
}
