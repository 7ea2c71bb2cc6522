using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dime;
using DeviceManagement;
using Xunit;

namespace DimeTests
{
    public class FileTests
    {
        /// <summary>
        /// The password derives from the serial, so "F2" gets "pwF2", which is checked after
        /// loading.
        /// </summary>
        private static void Add(DeviceManager dm, string ip, string serial, string company)
        {
            App.AddDevice(dm, ndo =>
            {
                ndo.IPAddress = ip;
                ndo.SerialNumber = serial;
                ndo.CompanyName = company;
                ndo.DeviceName = "Device " + serial;
                ndo.Password = "pw" + serial;
            });
        }

        [Fact]
        public void DeviceListRoundTripsPlainAndEncryptedAndRefusesAWrongPassword()
        {
            App.OnUi(() =>
            {
                DeviceManager saved = new DeviceManager();
                Add(saved, "10.2.0.1", "F1", "Acme");
                Add(saved, "10.2.0.2", "F2", "Acme");
                Add(saved, "10.2.0.3", "F3", "Bolt");
                // An empty company name is counted under "_Company_Unknown".
                Add(saved, "10.2.0.6", "F6", "");
                UINetworkDevice withBootp = saved.DevicesAll.Single(nd => nd.SerialNumber == "F3");
                // Pinging is turned off for Acme, while F3 in Bolt keeps it on.
                saved.SetPingCmpDev("Acme", false);
                withBootp.Device.BootpDeviceObjectExtention = new BootpDeviceObject { Mac = "00:a0:f9:00:03:03", IpAddress = "10.2.0.3", BootFile = "f3.cf" };
                // Two entries made from unknown MACs, which have no serial number or IP address.
                foreach (string last in new[] { "04", "05" })
                {
                    saved.AddBootpDevice("00-A0-F9-00-03-" + last);
                    saved.DevicesAll.Last().Device.BootpDeviceObjectExtention.IpAddress = "10.2.0." + last.TrimStart('0');
                }
                string folder = Path.Combine(Path.GetTempPath(), "dimefiles");
                Directory.CreateDirectory(folder);

                foreach (string password in new[] { "", "file secret" })
                {
                    string file = Path.Combine(folder, "devices" + password.Length + ".xml");
                    saved.Save(file, password);
                    bool asked = false;
                    string xml = MainForm.LoadDeviceListXml(file, () => { asked = true; return password; });
                    // The password callback runs only for the encrypted file.
                    Assert.Equal(password != "", asked);

                    DeviceManager loaded = new DeviceManager();
                    loaded.Load(xml);
                    // The two MAC-only entries have empty serials, which sort first.
                    Assert.Equal(new[] { "", "", "F1", "F2", "F3", "F6" }, loaded.DevicesAll.Select(nd => nd.SerialNumber).OrderBy(s => s));
                    UINetworkDevice f2 = loaded.DevicesAll.Single(nd => nd.SerialNumber == "F2");
                    Assert.Equal(new[] { "10.2.0.2", "Device F2", "pwF2", "Acme" }, new[] { f2.IPAddress, f2.DeviceName, f2.Password, f2.CompanyName });
                    Assert.False(f2.PingDevice || loaded.GetCompanyInfoWithName("Acme").pingCmp);
                    Assert.True(loaded.DevicesAll.Single(nd => nd.SerialNumber == "F3").PingDevice);
                    Assert.Equal(2, loaded.GetCompanyInfoWithName("Acme").GetCountNDev());
                    Assert.Equal(1, loaded.GetCompanyInfoWithName("Bolt").GetCountNDev());
                    Assert.Equal(1, loaded.GetCompanyInfoWithName("_Company_Unknown").GetCountNDev());
                    // F3 plus the two MAC-only entries.
                    Assert.Equal(3, loaded.DevicesFilteredListBootp.Count);
                    Assert.Equal("f3.cf", loaded.DevicesFilteredListBootp.Single(nd => nd.SerialNumber == "F3").Device.BootpDeviceObjectExtention.BootFile);
                }

                // A wrong password gives null, not XML.
                Assert.Null(MainForm.LoadDeviceListXml(Path.Combine(folder, "devices11.xml"), () => "wrong"));

                // Every 300 ms this clicks the accept button of any open dialog, so the modal
                // messages of File > Load do not block the test.
                Timer accept = new Timer { Interval = 300, Enabled = true };
                accept.Tick += delegate
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(form => form.AcceptButton != null).ToArray())
                        dialog.AcceptButton.PerformClick();
                };
                ToolStripItem load = ((ToolStripMenuItem)App.Started.MainWindow.MainMenuStrip.Items[0]).DropDownItems[0];
                // File > Load of a file that does not parse: a message, and the list stays.
                int count = App.Started.DeviceManager.DevicesAll.Count();
                Dime.Properties.Settings.Default.LastLoadFileName = Path.Combine(folder, "broken.xml");
                File.WriteAllText(Dime.Properties.Settings.Default.LastLoadFileName, "<ManagedDeviceCollection><NetworkDeviceInfo>");
                load.PerformClick();
                Assert.Equal(count, App.Started.DeviceManager.DevicesAll.Count());

                // File > Load of the plain file: the program's BOOTP server answers the loaded entries.
                Dime.Properties.Settings.Default.LastLoadFileName = Path.Combine(folder, "devices0.xml");
                load.PerformClick();
                accept.Dispose();
                foreach (byte last in new byte[] { 3, 4, 5 })
                {
                    byte[] reply = BootpTests.Request(Dime.Properties.Settings.Default.BootpPort, last);
                    Assert.NotNull(reply);
                    // Bytes 16 to 19 of a BOOTP reply hold the address offered to the client.
                    Assert.Equal("10.2.0." + last, new System.Net.IPAddress(reply.Skip(16).Take(4).ToArray()).ToString());
                }
                // Clears the shared manager of everything the load added.
                foreach (UINetworkDevice nd in App.Started.DeviceManager.DevicesAll.ToArray())
                    App.Started.DeviceManager.DeleteNoNotify(nd);
            });
        }
    }
}
