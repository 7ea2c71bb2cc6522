using System.Linq;
using System.Windows.Forms;
using Dime;
using DeviceManagement;
using Xunit;

namespace DimeTests
{
    public class OutputPanelTests
    {
        private static string[] Lines(DataGridView grid)
        {
            // Column 1 holds the line text, and column 0 holds an icon.
            return grid.Rows.Cast<DataGridViewRow>().Select(row => row.Cells[1].FormattedValue as string).ToArray();
        }

        /// <summary>
        /// Selects the device's row in the device list, as a click does.
        /// </summary>
        private static void Select(UINetworkDevice nd)
        {
            DataGridView list = App.Started.MainWindow.GetDockPanel().Contents.OfType<DevicePane>().Single().Grid;
            Assert.True(App.Pump(() => list.Rows.Cast<DataGridViewRow>().Any(row => row.DataBoundItem == nd)));
            // Setting the current cell moves the selection as a click does, which makes the device
            // current.
            list.CurrentCell = list.Rows.Cast<DataGridViewRow>().Single(row => row.DataBoundItem == nd).Cells[1];
            Assert.Same(nd, App.Started.DeviceManager.CurrentDevice);
        }

        private static OutputPanel Panel
        {
            get { return App.Started.MainWindow.GetDockPanel().Contents.OfType<OutputPanel>().Single(); }
        }

        [Fact]
        public void OutputPanelShowsTheSelectedDevicesLinesAfterEachSelection()
        {
            App.OnUi(() =>
            {
                DeviceManager dm = App.Started.DeviceManager;
                OutputPanel panel = Panel;
                DataGridView grid = panel.Controls.OfType<DataGridView>().Single();
                // The panel is shown so its grid fills.
                App.ShowWithViewMenu(panel);
                UINetworkDevice a = App.AddDevice(dm, ndo => ndo.IPAddress = "10.9.8.1");
                UINetworkDevice b = App.AddDevice(dm, ndo => ndo.IPAddress = "10.9.8.2");

                Select(a);
                for (int i = 0; i < 40; i++)
                    TalnoRex.Log.DoLog(LogSource.APPLICATION, LogType.INFO, "LineOfA" + i, LogKey.KeyID(a.Device.Id));
                // 40 lines are logged but 30 are shown, the newest at the top.
                Assert.True(App.Pump(() => Lines(grid).Length == 30 && Lines(grid)[0].Contains("LineOfA39")));
                // New lines go in at the top, which moves the grid's position down B's list.
                Select(b);
                TalnoRex.Log.DoLog(LogSource.APPLICATION, LogType.INFO, "FirstOfB", LogKey.KeyID(b.Device.Id));
                TalnoRex.Log.DoLog(LogSource.APPLICATION, LogType.INFO, "SecondOfB", LogKey.KeyID(b.Device.Id));
                Assert.True(App.Pump(() => Lines(grid).Length == 2));
                Select(a);
                // Only waits 300 ms for the grid to reload.
                App.Pump(() => false, 300);
                Assert.Equal(30, Lines(grid).Length);
                Assert.Contains("LineOfA39", Lines(grid)[0]);
                Select(b);
                App.Pump(() => false, 300);
                Assert.Contains("SecondOfB", Lines(grid)[0]);
                Assert.Contains("FirstOfB", Lines(grid)[1]);
                Assert.IsType<System.Drawing.Bitmap>(grid.Rows[0].Cells[0].FormattedValue);
                dm.DeleteNoNotify(a);
                dm.DeleteNoNotify(b);
            });
        }

        /// <summary>
        /// The selected device takes its ping and login results while the output panel is hidden,
        /// as it is at the start.
        /// </summary>
        [Fact]
        public void SelectedDeviceTakesItsPingAndLoginWithThePanelHidden()
        {
            App.OnUi(() =>
            {
                DeviceManager dm = App.Started.DeviceManager;
                // Auto-hide keeps the panel hidden during the test.
                Panel.DockState = WeifenLuo.WinFormsUI.Docking.DockState.DockBottomAutoHide;
                UINetworkDevice nd = App.AddDevice(dm, ndo => ndo.IPAddress = "10.9.8.3");
                TalnoRex.Log.DoLog(LogSource.Discovery, LogType.DoLog, "DiscoveryResponse", LogKey.KeyIP("10.9.8.3"));
                TalnoRex.Log.DoLog(LogSource.Easp, LogType.DoLog, "LoginReq", LogKey.KeyIP("10.9.8.3"));
                // Both lines are keyed by IP and must reach the device before it is selected.
                Assert.True(App.Pump(() => nd.AllLogs.Count == 2));
                Select(nd);
                // As the HTTPS layer logs a ping answer and a login.
                TalnoRex.Log.DoLog(LogSource.Easp, LogType.DoLog, "PingRespOk", LogKey.KeyIP("10.9.8.3"));
                TalnoRex.Log.DoLog(LogSource.Easp, LogType.DoLog, "LoginOk", LogKey.KeyIP("10.9.8.3"));
                Assert.True(App.Pump(() => nd.PingState && nd.LoginState), "ping " + nd.PingState + ", login " + nd.LoginState);
                dm.DeleteNoNotify(nd);
            });
        }
    }
}
