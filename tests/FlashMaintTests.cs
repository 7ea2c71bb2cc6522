using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Dime;
using Xunit;

namespace DimeTests
{
    public class FlashMaintTests
    {
        private static string Device(int port)
        {
            // Three files, the last of them with size 0.
            return "name=Flash;ip=127.0.0.71;mask=255.0.0.0;mac=00:a0:f9:00:01:71;serial=S71;password=secret;httpsport=" + port
                + ";files=boot.bin:10.3.1:1000:2026-01-01,cfg:1.0:200:2026-01-02,acctstor:1.0:0:2026-01-03";
        }

        [Fact]
        public void DialogListsTheDeviceFilesOrReportsTheFailedLogin()
        {
            App.OnUi(() =>
            {
                int port = StandIn.FreePort();
                using (StandIn standIn = new StandIn(Device(port)))
                {
                    formFlashMaint dialog = new formFlashMaint("admin", "secret", "127.0.0.71:" + port);
                    dialog.Show();
                    ListView files = (ListView)dialog.Controls.Find("lvFlashFiles", true).Single();
                    Assert.True(App.Pump(() => files.Items.Count == 3, 20000));
                    Assert.Equal(new[] { "boot.bin", "cfg", "acctstor" }, files.Items.Cast<ListViewItem>().Select(i => i.Text));
                    // Skip(1) passes over the name column, leaving version, size and date.
                    Assert.Equal(new[] { "10.3.1", "1000", "2026-01-01" }, files.Items[0].SubItems.Cast<ListViewItem.ListViewSubItem>().Skip(1).Select(s => s.Text));

                    // Check CRC, then Delete: the dialog's handler runs on its own thread and the
                    // list reloads.
                    RALSABEX.Maint.MaintRequest request = (RALSABEX.Maint.MaintRequest)typeof(formFlashMaint).GetField("mr", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
                    int handlerThread = -1;
                    request.RaiseMaintEvent += delegate { handlerThread = Thread.CurrentThread.ManagedThreadId; };
                    ((Button)dialog.Controls.Find("btnCheck", true).Single()).PerformClick();
                    // A second check shows its values in the CRC column, in place of the first's.
                    ((Button)dialog.Controls.Find("btnCheck", true).Single()).PerformClick();
                    // The second check leaves one subitem per column instead of adding more.
                    Assert.Equal(files.Columns.Count, files.Items[0].SubItems.Count);
                    Assert.Equal("---", files.Items[2].SubItems[files.Columns["CRC"].Index].Text);
                    files.Items[2].Selected = true;
                    ((Button)dialog.Controls.Find("btnDelete", true).Single()).PerformClick();
                    Assert.True(App.Pump(() => files.Items.Count == 2, 20000));
                    // The event reached the handler on the thread the test runs on.
                    Assert.Equal(Thread.CurrentThread.ManagedThreadId, handlerThread);
                    dialog.Close();

                    // The same device with a wrong password must end in the login failure text.
                    dialog = new formFlashMaint("admin", "wrong", "127.0.0.71:" + port);
                    dialog.Show();
                    Label state = (Label)dialog.Controls.Find("lblState", true).Single();
                    Assert.True(App.Pump(() => state.Text == "Device Login Failed!", 20000), state.Text);
                    dialog.Close();
                }
            });
        }
    }
}
