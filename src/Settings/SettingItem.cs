namespace CalriNia.Settings
{
    /// <summary>
    /// The choices for one input: Port is its 1-based number, Application the ConfigName of the
    /// application it starts or stops, Timeout its delay in ms.
    /// </summary>
    public class SettingItem
    {
        public int Port { get; set; }
        public string? Application { get; set; }
        public short Timeout { get; set; }
    }
}
