using System;
using System.IO;
using System.Linq;
using Dime;
using DeviceManagement;
using Xunit;

namespace DimeTests
{
    public class WebConfigTests
    {
        [Fact]
        public void WebConfigurationOpensTheBrowserLoggedInOrOnThePlainAddress()
        {
            App.OnUi(() =>
            {
                int https = StandIn.FreePort(), http = StandIn.FreePort();
                using (StandIn standIn = new StandIn("name=Web;ip=127.0.0.95;mac=00:a0:f9:00:01:95;serial=S95;password=secret;httpsport=" + https + ";httpport=" + http))
                {
                    string log = Path.Combine(standIn.Folder, "browser.log");
                    Environment.SetEnvironmentVariable("HOST_STANDIN_LOG", log);
                    string host = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..", "stubs", "Host"));
                    // The stub programs come first on the Unix PATH, so they are found before real
                    // ones of the same name. They log each call to the file named by
                    // HOST_STANDIN_LOG.
                    Environment.SetEnvironmentVariable("PATH", host + ":" + Environment.GetEnvironmentVariable("PATH"));
                    Func<string, UINetworkDevice> device = password =>
                    {
                        NetworkDeviceObject ndo = new NetworkDeviceObject();
                        ndo.IPAddress = "127.0.0.95";
                        ndo.Password = password;
                        ndo.HttpsPort = https;
                        ndo.HttpPort = http;
                        ndo.PingState = true;
                        return new UINetworkDevice(App.Started.DeviceManager, ndo);
                    };

                    // With the right password the secure start opens the status page with a
                    // session id. The other start opens only the plain http address.
                    new DeviceWebConfig(new[] { device("secret") }, WebConfig.ConfigSecure).StartConfig();
                    new DeviceWebConfig(new[] { device("wrong") }, WebConfig.ConfigNonSecure).StartConfig();
                    Assert.True(App.Pump(() => File.Exists(log) && File.ReadAllLines(log).Length == 2, 20000));
                    // The two browsers may start in either order. Sorting puts "http:" before
                    // "https:" because ':' sorts before 's'.
                    string[] opened = File.ReadAllLines(log).OrderBy(l => l).ToArray();
                    Assert.Equal("xdg-open http://127.0.0.95:" + http, opened[0]);
                    // The session id is ten lowercase hex digits.
                    Assert.Matches("^xdg-open https://127.0.0.95:" + https + "/start.htm\\?page=status&sessionID=[0-9a-f]{10}$", opened[1]);

                    // The terminal program of the settings, with the device's address.
                    Dime.Properties.Settings.Default.TelnetApplicationsList = new System.Collections.Specialized.StringCollection { "terminal -telnet" };
                    Dime.Properties.Settings.Default.TelnetAppDefault = 0;
                    new DeviceWebConfig(new[] { device("secret") }, WebConfig.ConfigSetup).StartConfig();
                    Assert.True(App.Pump(() => File.ReadAllLines(log).Length == 3, 20000));
                    // The logged command is the default terminal entry followed by the device
                    // address.
                    Assert.Equal("terminal -telnet 127.0.0.95", File.ReadAllLines(log)[2]);
                }
            });
        }
    }
}
