/*
 * Delays lists the delay choices read from delays.json in the Data folder beside the program; each
 * ConfigName is a millisecond value that SettingItem.Timeout takes.
 */
using System.Collections.Generic;

namespace CalriNia.Settings
{
    /// <summary>
    /// ConfigName is the delay in ms.
    /// </summary>
    public class Delay
    {
        public short ConfigName { get; set; }
        public string DisplayMember { get; set; } = "";
    }

    public static class Delays
    {
        public static List<Delay> SelectAll()
        {
            return SettingsClass.ReadDataFile<Delay>("delays.json");
        }
    }
}
