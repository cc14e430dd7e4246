/*
 * Checks that SettingsClass.LoadFromFile fills in one item per port when there is no file. It also
 * checks that an application and a delay saved with SaveToFile are read back.
 */
using System.Linq;
using CalriNia.Settings;
using Xunit;

namespace CalriNia.Tests
{
    public class SettingsTests
    {
        public SettingsTests()
        {
            TestFolders.NewAppData();
            // Set before every LoadFromFile call, since the per-port items are added only up to
            // Ports.
            SettingsClass.Instance.Ports = 4;
        }

        [Fact]
        public void LoadFromFileWithoutFileGivesOneItemPerPort()
        {
            SettingsClass.Instance.LoadFromFile();

            Assert.Equal(new[] { 1, 2, 3, 4 }, SettingsClass.Instance.SettingItems.Select(x => x.Port).OrderBy(x => x));
            Assert.All(SettingsClass.Instance.SettingItems, x => Assert.Null(x.Application));
        }

        [Fact]
        public void ApplicationAndTimeoutSavedToFileComeBack()
        {
            SettingsClass.Instance.LoadFromFile();
            // As InputItem and DelayItem do it for the row of input 2.
            var item = SettingsClass.Instance.SettingItems.Find(x => x.Port == 2)!;
            // Picks values from the shipped lists, so the test needs applications.json with at
            // least one StartStop entry and a non-empty delays.json.
            item.Application = Applications.SelectAll().First(x => x.StartStop).ConfigName;
            item.Timeout = Delays.SelectAll().Last().ConfigName;
            SettingsClass.Instance.SaveToFile();
            // Clearing the list shows that the values come back from the file and not from memory.
            SettingsClass.Instance.SettingItems.Clear();

            SettingsClass.Instance.LoadFromFile();

            var loaded = SettingsClass.Instance.SettingItems.Single(x => x.Port == 2);
            Assert.Equal(item.Application, loaded.Application);
            Assert.Equal(item.Timeout, loaded.Timeout);
            // A count of 4 shows that the item loaded for port 2 was not added a second time.
            Assert.Equal(4, SettingsClass.Instance.SettingItems.Count);
        }
    }
}
