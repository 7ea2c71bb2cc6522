using System.Linq;
using WeifenLuo.WinFormsUI.Docking;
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
                // Panels are matched by type name, so renaming a panel class fails this test.
                foreach (string name in new[] { "DeviceTree", "DevicePane", "PropertyPanel", "OutputPanel", "LogDime", "BootpPanel", "TftpPanel", "FirmwarePanel", "DimeSyslog", "BootpPane" })
                    Assert.Contains(name, panels);
            });
        }

        [Fact]
        public void PanelsClosedWithTheirCaptionsXComeBackFromTheViewMenu()
        {
            App.OnUi(() =>
            {
                // ToArray takes a copy because closing panels changes Contents. TracePanel is left
                // out.
                foreach (DockContent panel in App.Started.MainWindow.GetDockPanel().Contents.OfType<DockContent>().Where(c => c.CloseButton && !(c is TracePanel)).ToArray())
                {
                    panel.Activate();
                    panel.Pane.CloseActiveContent();
                    App.ShowWithViewMenu(panel);
                    // A panel that comes back must be neither disposed nor hidden.
                    Assert.False(panel.IsDisposed || panel.IsHidden, panel.TabText);
                }
            });
        }
    }
}
