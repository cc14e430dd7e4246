using System.Collections.Generic;

namespace CalriNia.Settings
{
    /// <summary>
    /// ConfigName is the key and the name of the program's executable and process. StartStop true:
    /// a press starts the program, the next stops it; false: a press sends it the KeyStroke with
    /// that ConfigName.
    /// </summary>
    public class Application
    {
        public string ConfigName { get; set; } = "";
        public string DisplayMember { get; set; } = "";
        public bool StartStop { get; set; }
        public string KeyStroke { get; set; } = "";
    }

    public static class Applications
    {
        public static List<Application> SelectAll()
        {
            return SettingsClass.ReadDataFile<Application>("applications.json");
        }
    }
}
