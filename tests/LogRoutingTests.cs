using Dime;
using DeviceManagement;
using Xunit;

namespace DimeTests
{
    public class LogRoutingTests
    {
        [Fact]
        public void SourceAliasesRouteAsTheirCounterparts()
        {
            App.OnUi(() =>
            {
                DeviceManager dm = App.Started.DeviceManager;
                NetworkDeviceObject ndo = new NetworkDeviceObject();
                ndo.IPAddress = "10.9.8.7";
                UINetworkDevice nd = new UINetworkDevice(dm, ndo);
                dm.AddDevice(nd);

                // APPLICATION is Action: it reaches the device and its action log.
                TalnoRex.Log.DoLog(LogSource.APPLICATION, LogType.INFO, "FirstStep", "Result:RequestSuccess", LogKey.KeyID(ndo.Id));
                Assert.True(App.Pump(() => nd.LogsAction.Contains("FirstStep")));
                // EaspCtrl is Easp: it reaches the device's log, not its action log.
                TalnoRex.Log.DoLog(LogSource.EaspCtrl, LogType.DoLog, "SecondStep", LogKey.KeyIP(ndo.IPAddress));
                Assert.True(App.Pump(() => nd.Logs.Contains("SecondStep")));
                Assert.DoesNotContain("SecondStep", nd.LogsAction);
                // DEVICE is Debug: it goes to the debug log only, never to the device.
                TalnoRex.Log.DoLog(LogSource.DEVICE, LogType.ERROR, "ThirdStep", LogKey.KeyID(ndo.Id));
                TalnoRex.Log.DoLog(LogSource.APP, LogType.Debug_2, "FourthStep", LogKey.KeyID(ndo.Id));
                Assert.True(App.Pump(() => nd.LogsAction.Contains("FourthStep")));
                Assert.DoesNotContain("ThirdStep", nd.Logs);
                dm.DeleteNoNotify(nd);
            });
        }
    }
}
