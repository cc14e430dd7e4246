using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using CalriNia.Controller;
using CalriNia.Logging;

namespace CalriNia.Settings
{
    public class SettingsClass
    {
        public static SettingsClass Instance { get; } = new SettingsClass();

        /// <summary>
        /// The device's input count, set before LoadFromFile.
        /// </summary>
        public int Ports { get; set; }
        public List<SettingItem> SettingItems { get; set; } = new List<SettingItem>();

        /// <summary>
        /// The program's folder under the user's application-data folder, where the settings, the
        /// licence and the log are kept.
        /// </summary>
        internal static string Folder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "CalriNia");
        private static string FileName => Path.Combine(Folder, "settings.json");

        /// <summary>
        /// Reads settings.json, or starts from an empty list where there is none or it can't be
        /// read, then adds an item for each port 1..Ports that has none.
        /// </summary>
        public void LoadFromFile()
        {
            try
            {
                SettingItems = File.Exists(FileName)
                    ? JsonSerializer.Deserialize<List<SettingItem>>(File.ReadAllText(FileName)) ?? new List<SettingItem>()
                    : new List<SettingItem>();
            }
            catch (Exception ex)
            {
                LoggingClass.LogError(ex, "Error in LoadFromFile()");
                SettingItems = new List<SettingItem>();
            }
            for (var port = 1; port <= Ports; port++)
            {
                if (!SettingItems.Any(x => x.Port == port))
                    SettingItems.Add(new SettingItem { Port = port });
            }
        }

        public void SaveToFile()
        {
            try
            {
                Directory.CreateDirectory(Folder);
                File.WriteAllText(FileName, JsonSerializer.Serialize(SettingItems, new JsonSerializerOptions { WriteIndented = true }));
            }
            catch (Exception ex)
            {
                LoggingClass.LogError(ex, "Error in SaveToFile()");
            }
        }

        /// <summary>
        /// Sends the delays of ports 1..Ports, in port order, as "D" and four hex digits each,
        /// separated by '&amp;'.
        /// </summary>
        public void SaveToDevice()
        {
            var delays = SettingItems.Where(x => x.Port <= Ports).OrderBy(x => x.Port).Select(x => x.Timeout.ToString("X4"));
            ControllerClass.Instance.Send("D" + string.Join("&", delays));
        }

        /// <summary>
        /// Reads one of the lists shipped in the Data folder beside the program. A failure is
        /// logged and gives an empty list.
        /// </summary>
        internal static List<T> ReadDataFile<T>(string name)
        {
            try
            {
                return JsonSerializer.Deserialize<List<T>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", name))) ?? new List<T>();
            }
            catch (Exception ex)
            {
                LoggingClass.LogError(ex, $"Error reading {name}");
                return new List<T>();
            }
        }
    }
}
