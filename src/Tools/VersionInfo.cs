using System.Reflection;

namespace CalriNia.Tools
{
    public static class VersionInfo
    {
        /// <summary>
        /// The program's version as "v1.0.0", taken from its assembly.
        /// </summary>
        public static string Info()
        {
            return "v" + Assembly.GetExecutingAssembly().GetName().Version?.ToString(3);
        }
    }
}
