using System.Linq;
using System.Windows.Forms;
using Dime;
using DeviceManagement;
using EaspControl;
using Xunit;

namespace DimeTests
{
    public class EaspTests
    {
        private static string Device(string ip, int port, string serial)
        {
            return "name=Branch;ip=" + ip + ";mask=255.0.0.0;gw=127.0.0.1;mac=00:a0:f9:00:01:" + serial.Substring(1) + ";product=R1200;version=10.3.1;serial=" + serial
                + ";password=secret;location=Floor 2;httpsport=" + port + ";files=boot.bin:10.3.1:1000:2026-01-01,cfg:1.0:200:2026-01-02;traceifs=1000:0:ISDN S0";
        }

        /// <summary>
        /// A device added as the Add device dialog adds it: its address, port and password, then
        /// a read of its data.
        /// </summary>
        internal static UINetworkDevice Add(string ip, int port, string password)
        {
            // The read starts before the device joins the manager, so callers pump for its results
            // after this returns.
            DeviceManager dm = App.Started.DeviceManager;
            NetworkDeviceObject ndo = new NetworkDeviceObject();
            ndo.ManagedDeviceObjectExtention = new ManagedDeviceObject();
            UINetworkDevice nd = new UINetworkDevice(dm, ndo);
            nd.HttpsPort = port;
            nd.Password = password;
            nd.IPAddress = ip;
            nd.Easp.UpdateEaspData();
            dm.AddDevice(nd);
            return nd;
        }

        [Fact]
        public void AddedDeviceReadsItsDataAndIpSetupWritesIt()
        {
            App.OnUi(() =>
            {
                // The port was free when asked for, and the StandIn listens on it for HTTPS.
                int port = StandIn.FreePort();
                using (StandIn standIn = new StandIn(Device("127.0.0.51", port, "S51")))
                {
                    // The Add device dialog: a host name that a blank password keeps open, then
                    // the device's plain address, which leaves no host name.
                    DeviceManager dm = App.Started.DeviceManager;
                    NetworkDeviceObject ndo = new NetworkDeviceObject();
                    ndo.ManagedDeviceObjectExtention = new ManagedDeviceObject();
                    UINetworkDevice nd = new UINetworkDevice(dm, ndo);
                    using (AddDevice dialog = new AddDevice(nd, dm))
                    {
                        dialog.Show();
                        dialog.urlbox.Text = "localhost";
                        ((Button)dialog.Controls.Find("btnOK", true).Single()).PerformClick();
                        // None means the first OK left the dialog open.
                        Assert.Equal(DialogResult.None, dialog.DialogResult);
                        dialog.urlbox.Text = "127.0.0.51";
                        dialog.Password.Text = "secret";
                        dialog.Controls.Find("tbHttpsPort", true).Single().Text = port.ToString();
                        ((Button)dialog.Controls.Find("btnOK", true).Single()).PerformClick();
                        Assert.Equal(DialogResult.OK, dialog.DialogResult);
                    }
                    Assert.Equal("", nd.UrlAddress);
                    dm.AddDevice(nd);
                    // If the wait runs out, the failure message carries the device's EASP error.
                    Assert.True(App.Pump(() => nd.SerialNumber == "S51", 20000), "read: " + nd.EaspError);
                    // The MAC is compared upper-cased, so the case the device reports does not
                    // matter.
                    Assert.Equal(new[] { "Branch", "Floor 2", "R1200", "10.3.1", "00:A0:F9:00:01:51" }, new[] { nd.DeviceName, nd.Location, nd.ProductName, nd.SoftwareVersion, nd.MacAddress.ToUpper() });
                    Assert.Equal("10.3.1", nd.Files["boot.bin"].FileVersion);
                    Assert.Equal("ISDN S0", nd.getTraceIfs().Single().ifDesciption);
                    // Login and the set-IP flag can settle after the serial is read, so they get
                    // their own wait.
                    Assert.True(App.Pump(() => nd.LoginState && nd.HttpSetIpPossible));
                    Assert.True(nd.VerifyConnection());
                    // The device's own certificate is accepted on its requests only: another
                    // connection to it refuses the certificate.
                    System.Net.HttpWebRequest other = System.Net.WebRequest.CreateHttp("https://127.0.0.51:" + port + "/");
                    // A separate connection group keeps this request off the device's pooled
                    // connections, so it makes its own TLS handshake.
                    other.ConnectionGroupName = "other";
                    Assert.Throws<System.Net.WebException>(() => other.GetResponse());

                    // The copy holds the values from before the changes and is what WriteData is
                    // given.
                    UINetworkDevice old = new UINetworkDevice(nd);
                    nd.DeviceName = "Branch-2";
                    nd.TargetIP = "127.0.0.52";
                    nd.WriteData(old);
                    Assert.True(App.Pump(() => nd.State == "RequestSuccess", 20000), "write: " + nd.State);
                    Assert.Equal("127.0.0.52", nd.IPAddress);
                    // These read the state file the StandIn rewrote, so they show what the device
                    // stored, not what the program holds.
                    Assert.Equal("Branch-2", standIn.State(0, "name"));
                    Assert.Equal("127.0.0.52", standIn.State(0, "ip"));

                    // A write the device refuses ends as a failure and changes nothing.
                    old = new UINetworkDevice(nd);
                    // The copy carries the last state, so the failure awaited below can only come
                    // from the new write.
                    Assert.Equal("RequestSuccess", old.State);
                    // The last octet is over 255, which the device refuses.
                    nd.TargetIP = "127.0.0.999";
                    nd.WriteData(old);
                    Assert.True(App.Pump(() => nd.State == "RequestFailed", 20000), "refused: " + nd.State);
                    Assert.Equal("127.0.0.52", standIn.State(0, "ip"));
                    // The device is removed from the shared manager so later tests do not see it.
                    App.Started.DeviceManager.DeleteNoNotify(nd);
                }
            });
        }

        /// <summary>
        /// IP setup of a device that could not log in: its password, Verify, then OK. The reads
        /// that follow reuse Verify's session.
        /// </summary>
        [Fact]
        public void VerifiedPasswordKeepsTheLoginAfterOk()
        {
            App.OnUi(() =>
            {
                int port = StandIn.FreePort();
                using (StandIn standIn = new StandIn(Device("127.0.0.55", port, "S55")))
                {
                    // The wrong password makes the first login fail, leaving the device as IP
                    // setup finds it.
                    UINetworkDevice nd = Add("127.0.0.55", port, "wrong");
                    Assert.True(App.Pump(() => nd.EaspError == EaspErrors.EaspErrorLoginFailed, 20000), "wrong password: " + nd.EaspError);
                    // The name and mask discovery would have given it.
                    nd.DeviceName = "Branch";
                    nd.SubnetMask = "255.0.0.0";
                    using (IPSetupForm form = new IPSetupForm(nd, App.Started.DeviceManager))
                    {
                        form.Show();
                        Control password = form.Controls.Find("Password", true).Single();
                        password.Text = "secret";
                        // Pushes the text into the bound password at once, rather than when the
                        // control is validated.
                        password.DataBindings["Text"].WriteValue();
                        ((Button)form.Controls.Find("btnVerify", true).Single()).PerformClick();
                        Assert.True(App.Pump(() => nd.LoginState), "verify: " + nd.EaspError);
                        ((Button)form.Controls.Find("btnOK", true).Single()).PerformClick();
                    }
                    // A fresh read after OK, with the password not set again in code.
                    nd.Easp.UpdateEaspData();
                    Assert.True(App.Pump(() => nd.SerialNumber == "S55", 20000), "read: " + nd.EaspError);
                    Assert.True(nd.LoginState && nd.HttpSetIpPossible, "after ok: " + nd.LoginState + " " + nd.EaspError);
                    App.Started.DeviceManager.DeleteNoNotify(nd);
                }
            });
        }

        [Fact]
        public void WrongPasswordOrNoDeviceEndInTheirErrors()
        {
            App.OnUi(() =>
            {
                int port = StandIn.FreePort();
                using (StandIn standIn = new StandIn(Device("127.0.0.53", port, "S53")))
                {
                    UINetworkDevice nd = Add("127.0.0.53", port, "wrong");
                    Assert.True(App.Pump(() => nd.EaspError == EaspErrors.EaspErrorLoginFailed, 20000), "wrong password: " + nd.EaspError);
                    Assert.False(nd.LoginState);
                    Assert.Equal("", nd.SerialNumber);
                    // With the failed login, Verify gives false as well.
                    Assert.False(nd.VerifyConnection());
                    // Verify keeps the login's error on the device, as the IP setup form shows it.
                    nd.Password = "secret";
                    Assert.True(nd.VerifyConnection());
                    Assert.Equal(EaspErrors.EaspErrorNo, nd.EaspError);
                    nd.Password = "wrong";
                    Assert.False(nd.VerifyConnection());
                    Assert.Equal("Login failed", nd.EaspErrorString);

                    // Nothing listens at this address and fresh port, so the read ends in no
                    // response.
                    UINetworkDevice none = Add("127.0.0.54", StandIn.FreePort(), "secret");
                    Assert.True(App.Pump(() => none.EaspError == EaspErrors.EaspErrorDeviceNotResponding, 20000), "no device: " + none.EaspError);
                    App.Started.DeviceManager.DeleteNoNotify(nd);
                    App.Started.DeviceManager.DeleteNoNotify(none);
                }
            });
        }
    }
}
