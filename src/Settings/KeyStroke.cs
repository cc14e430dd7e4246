using System.Collections.Generic;

namespace CalriNia.Settings
{
    /// <summary>
    /// Keys are the virtual-key codes that make the keystroke, pressed in this order.
    /// </summary>
    public class KeyStroke
    {
        public string ConfigName { get; set; } = "";
        public List<byte> Keys { get; set; } = new List<byte>();
    }

    public static class KeyStrokes
    {
        public static List<KeyStroke> SelectAll()
        {
            return SettingsClass.ReadDataFile<KeyStroke>("keystrokes.json");
        }
    }
}
