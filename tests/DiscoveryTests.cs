using System.IO;
using System.Linq;
using Dime;
using DeviceManagement;
using Xunit;

namespace DimeTests
{
    public class DiscoveryTests
    {
        private const string North = "name=North;ip=127.0.0.21;mask=255.0.0.0;gw=127.0.0.1;mac=00:a0:f9:00:00:21;product=R1200;version=10.1.5;serial=S21;password=secret";
        private const string South = "name=South;ip=127.0.0.22;mask=255.0.0.0;gw=127.0.0.2;mac=00:a0:f9:00:00:22;product=R3000;version=10.2.1;serial=S22;password=admin";

        private static UINetworkDevice Device(DeviceManager dm, string serial)
        {
            return dm.DevicesAll.FirstOrDefault(nd => nd.SerialNumber == serial);
        }

        private static void Discover(StandIn standIn)
        {
            Dime.Properties.Settings.Default.DiscoveryPort = standIn.DiscoveryPort;
            DiscoveryInstance.Discovery.Start(App.Started.DeviceManager);
            DiscoveryInstance.Discovery.SendDiscoveryRequest();
        }

        [Fact]
        public void DiscoveryListsEachAnsweringDeviceAndUpdatesItInPlace()
        {
            App.OnUi(() =>
            {
                DeviceManager dm = App.Started.DeviceManager;
                using (StandIn standIn = new StandIn(North, South))
                using (BelvaFen.Managed_Listener listener = new BelvaFen.Managed_Listener())
                {
                    // A listener made without arguments hears the answers too.
                    string heard = null;
                    listener.SetNdcEventHandler(delegate (object sender, BelvaFen.NdcEventArgs args) { heard = args._serialNumber; });
                    Discover(standIn);
                    Assert.True(App.Pump(() => Device(dm, "S21") != null && Device(dm, "S22") != null));
                    Assert.NotNull(heard);
                    UINetworkDevice north = Device(dm, "S21");
                    Assert.Equal(new[] { "North", "127.0.0.21", "255.0.0.0", "127.0.0.1", "00:a0:f9:00:00:21", "R1200", "10.1.5" },
                        new[] { north.DeviceName, north.IPAddress, north.SubnetMask, north.Gateway, north.MacAddress, north.ProductName, north.SoftwareVersion });
                    Assert.Contains(north, dm.DevicesFilteredList);
                    Assert.True(north.MulticastSetIpPossible);

                    // A second discovery of the same serial must change the existing object: same
                    // count, same instance.
                    int count = dm.DevicesAll.Count();
                    // The state file holds one pair per line, hence ';' becomes a newline.
                    File.WriteAllText(standIn.StateFile(0), North.Replace("name=North", "name=North2").Replace(";", "\n"));
                    Discover(standIn);
                    Assert.True(App.Pump(() => north.DeviceName == "North2"));
                    Assert.Equal(count, dm.DevicesAll.Count());
                    Assert.Same(north, Device(dm, "S21"));
                    dm.DeleteNoNotify(north);
                    dm.DeleteNoNotify(Device(dm, "S22"));
                    App.WaitOutDiscovery();
                }
            });
        }

        [Fact]
        public void MulticastIpSetWritesTheDeviceOrFailsWithoutAnswer()
        {
            App.OnUi(() =>
            {
                DeviceManager dm = App.Started.DeviceManager;
                using (StandIn standIn = new StandIn(South.Replace("S22", "S23").Replace(":22", ":23")))
                {
                    Discover(standIn);
                    Assert.True(App.Pump(() => Device(dm, "S23") != null));
                    UINetworkDevice south = Device(dm, "S23");
                    // Taken before Password and TargetIP change, so WriteData receives the
                    // previous values.
                    UINetworkDevice old = new UINetworkDevice(south);
                    south.Password = "admin";
                    south.TargetIP = "127.0.0.32";
                    south.WriteData(old);
                    Assert.True(App.Pump(() => south.State == "RequestSuccess"), "set: " + south.State);
                    Assert.Equal("127.0.0.32", standIn.State(0, "ip"));
                    Assert.Equal("127.0.0.32", south.IPAddress);

                    // A device that does not answer: the set ends as a failure.
                    south.MacAddress = "00:a0:f9:00:00:99";
                    south.TargetIP = "127.0.0.33";
                    south.WriteData(new UINetworkDevice(south));
                    Assert.True(App.Pump(() => south.State == "RequestFailed"), "unanswered: " + south.State + " " + south.Action);
                    Assert.Equal("127.0.0.32", standIn.State(0, "ip"));
                    Assert.Equal("127.0.0.32", south.IPAddress);
                    dm.DeleteNoNotify(south);
                    App.WaitOutDiscovery();
                }
            });
        }
    }
}
