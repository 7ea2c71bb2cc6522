using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Dime;
using Xunit;

namespace DimeTests
{
    public class SyslogTests
    {
        [Fact]
        public void ViewerShowsTheEntriesAndFiltersThemBySenderAndSeverity()
        {
            App.OnUi(() =>
            {
                DimeSyslog viewer = App.Started.MainWindow.GetDockPanel().Contents.OfType<DimeSyslog>().Single();
                // Sources are named by sender IP under the DimeSyslog log. CreateEventSource is
                // only called for a source not yet registered.
                foreach (string source in new[] { "127.0.0.2", "127.0.0.3" })
                    if (!EventLog.SourceExists(source))
                        EventLog.CreateEventSource(source, "DimeSyslog");
                EventLog.WriteEntry("127.0.0.2", "router: link down", EventLogEntryType.Error);
                EventLog.WriteEntry("127.0.0.3", "switch: fan warning", EventLogEntryType.Warning);
                EventLog.WriteEntry("127.0.0.3", "switch: config saved", EventLogEntryType.Information);
                EventLog.WriteEntry("127.0.0.3", "switch: port error", EventLogEntryType.Error);

                ListBox entries = (ListBox)viewer.Controls.Find("rtbSyslog", true).Single();
                Assert.True(App.Pump(() => entries.Items.Count == 4), "entries: " + entries.Items.Count);
                // Unfiltered entries read as severity, one space, then the message.
                Assert.Equal("LogError router: link down", entries.Items[0]);

                ToolStrip bar = (ToolStrip)viewer.Controls.Find("toolStrip1", true).Single();
                ((ToolStripButton)bar.Items["tbstarttrace"]).PerformClick();
                ToolStripComboBox severity = (ToolStripComboBox)bar.Items["cbFilter"], sender = (ToolStripComboBox)bar.Items["cbIpFilter"];
                Assert.Equal(new[] { "All", "127.0.0.2", "127.0.0.3" }, sender.Items.Cast<string>());

                severity.SelectedItem = "LogError";
                sender.SelectedItem = "127.0.0.3";
                // Gives the combo box changes time to settle before the search.
                App.Pump(() => false, 300);
                ((ToolStripButton)bar.Items["bSearch"]).PerformClick();
                // Filtered entries put three spaces between severity and message.
                Assert.Equal(new[] { "LogError   switch: port error" }, entries.Items.Cast<string>());

                severity.SelectedItem = "LogInfo";
                sender.SelectedItem = "All";
                ((ToolStripButton)bar.Items["bSearch"]).PerformClick();
                // With LogInfo and All, only the one information entry remains.
                Assert.Equal(1, entries.Items.Count);
                Assert.EndsWith("switch: config saved", (string)entries.Items[0]);
                ((ToolStripButton)bar.Items["tbstarttrace"]).PerformClick();
            });
        }
    }
}
