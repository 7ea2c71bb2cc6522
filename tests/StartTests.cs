using System.Linq;
using Dime;
using Xunit;

namespace DimeTests
{
    public class StartTests
    {
        [Fact]
        public void StartOpensMainWindowWithItsPanelsAndDeviceManager()
        {
            App.OnUi(() =>
            {
                DimeApplication app = App.Started;
                Assert.NotNull(app.DeviceManager);
                Assert.True(app.MainWindow.Visible);
                string[] panels = app.MainWindow.GetDockPanel().Contents.Select(c => c.GetType().Name).ToArray();
                foreach (string name in new[] { "DeviceTree", "DevicePane", "PropertyPanel", "OutputPanel", "LogDime", "BootpPanel", "TftpPanel", "FirmwarePanel", "DimeSyslog", "BootpPane" })
                    Assert.Contains(name, panels);
            });
        }
    }
}
