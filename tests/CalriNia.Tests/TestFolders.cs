using System;
using System.IO;
using Xunit;

// The program's events and singletons are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalriNia.Tests
{
    static class TestFolders
    {
        /// <summary>
        /// Points the user's application-data folder (XDG_CONFIG_HOME on Linux) at a new empty
        /// folder and returns the program's folder in it.
        /// </summary>
        public static string NewAppData()
        {
            var folder = Path.Combine(Path.GetTempPath(), "calrinia-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
            return Path.Combine(folder, "CalriNia");
        }
    }
}
