using System.IO;
using System.Linq;
using System.Reflection;
using Dime;
using DeviceManagement;
using System.Windows.Forms;
using Xunit;

namespace DimeTests
{
    public class CompanyTests
    {
        private static UINetworkDevice Device(DeviceManager dm, string ip, string company, string location)
        {
            return App.AddDevice(dm, ndo =>
            {
                ndo.IPAddress = ip;
                ndo.CompanyName = company;
                ndo.Location = location;
            });
        }

        [Fact]
        public void CompaniesAreAddedRenamedAndDeletedWithTheirDevices()
        {
            App.OnUi(() =>
            {
                DeviceManager dm = App.Started.DeviceManager;
                UINetworkDevice a1 = Device(dm, "10.1.0.1", "Acme", "Hall 1, Line 2");
                UINetworkDevice a2 = Device(dm, "10.1.0.2", "Acme", "");
                UINetworkDevice b1 = Device(dm, "10.1.0.3", "Bolt", "Hall 1");
                // Only a1 and a2 carry "Acme".
                Assert.Equal(2, dm.GetCompanyInfoWithName("Acme").GetCountNDev());

                // New, as the tree's New command adds it.
                dm.AddCompany("Crane", null, false, true);
                Assert.Equal(0, dm.GetCompanyInfoWithName("Crane").GetCountNDev());

                // Edit: the flags, then the name, and the devices follow.
                dm.SetEaspCmpDev("Acme", false);
                dm.SetPingCmpDev("Acme", false);
                dm.chgCompanyName("Acme", "Acme Ltd");
                Assert.Null(dm.GetCompanyInfoWithName("Acme"));
                Assert.Equal(2, dm.GetCompanyInfoWithName("Acme Ltd").GetCountNDev());
                Assert.Equal(new[] { "Acme Ltd", "Acme Ltd" }, new[] { a1.CompanyName, a2.CompanyName });
                Assert.False(a1.EaspRequest || a1.PingDevice);

                // Moving a device to another company takes it out of its renamed one.
                b1.CompanyName = "Acme Ltd";
                a2.CompanyName = "Crane";
                Assert.Equal(2, dm.GetCompanyInfoWithName("Acme Ltd").GetCountNDev());
                Assert.Equal(1, dm.GetCompanyInfoWithName("Crane").GetCountNDev());
                Assert.Equal(0, dm.GetCompanyInfoWithName("Bolt").GetCountNDev());

                // Delete, as the tree does it: the node's devices go to "_Company_Unknown", then the company.
                dm.filter.set_all_filter("_All_Devices_", "Acme Ltd", "", "");
                dm.SortAllDevices("company");
                Assert.Equal(new[] { a1, b1 }, dm.DevicesFilteredList.OrderBy(nd => nd.IPAddress).ToArray());
                // Loop over a copy, so renaming a device's company cannot change the collection
                // being enumerated.
                foreach (UINetworkDevice nd in dm.DevicesFilteredList.ToArray())
                    nd.CompanyName = "_Company_Unknown";
                dm.RemoveCmpByName("Acme Ltd");
                Assert.Null(dm.GetCompanyInfoWithName("Acme Ltd"));
                // The company's list holds the underlying device objects, not the UI wrappers.
                Assert.Equal(2, dm.GetCompanyInfoWithName("_Company_Unknown").GetNDeviceList().Count(n => n == a1.Device || n == b1.Device));

                // The location filter groups by the part before the first comma.
                dm.filter.set_all_filter("_All_Devices_", "Hall 1", "", "");
                dm.SortAllDevices("location");
                Assert.Equal(new[] { a1, b1 }, dm.DevicesFilteredList.OrderBy(nd => nd.IPAddress).ToArray());
                dm.filter.set_all_filter("_All_Devices_", "_Location_Unknown", "", "");
                dm.SortAllDevices("location");
                Assert.Contains(a2, dm.DevicesFilteredList);
                Assert.DoesNotContain(a1, dm.DevicesFilteredList);

                // Clear the filter and remove the devices, since App.Started is shared with the
                // other tests.
                dm.filter.set_all_filter("_All_Devices_", "", "", "");
                dm.SortAllDevices("company");
                foreach (UINetworkDevice nd in new[] { a1, a2, b1 })
                    dm.DeleteNoNotify(nd);
            });
        }

        [Fact]
        public void TreeGroupsEachCompanysDevicesByProductGroupAndProduct()
        {
            App.OnUi(() =>
            {
                DeviceManager dm = App.Started.DeviceManager;
                // R230a is expected under "Office routers"/"REY", and R1200 under "Business
                // routers"/"RNY".
                UINetworkDevice small = App.AddDevice(dm, ndo => { ndo.IPAddress = "10.1.2.1"; ndo.ManagedDeviceObjectExtention.ProductName = "R230a"; });
                UINetworkDevice large = App.AddDevice(dm, ndo => { ndo.IPAddress = "10.1.2.2"; ndo.ManagedDeviceObjectExtention.ProductName = "R1200"; });
                DeviceTree tree = App.Started.MainWindow.GetDockPanel().Contents.OfType<DeviceTree>().Single();
                TreeView view = (TreeView)tree.Controls.Find("treeView1", true).Single();
                tree.Clear_TreeView();
                TreeNode company = view.Nodes[0].Nodes["_Company_Unknown"];
                TreeNode group = company.Nodes["Office routers"];
                Assert.NotNull(group.Nodes["REY"]);
                Assert.NotNull(company.Nodes["Business routers"].Nodes["RNY"]);

                // Selecting a group, then a product, filters the device list to its devices.
                view.SelectedNode = group;
                Assert.Contains(small, dm.DevicesFilteredList);
                Assert.DoesNotContain(large, dm.DevicesFilteredList);
                view.SelectedNode = company.Nodes["Business routers"].Nodes["RNY"];
                Assert.Contains(large, dm.DevicesFilteredList);
                Assert.DoesNotContain(small, dm.DevicesFilteredList);

                // A right or left click below the items keeps the selection and shows no menu.
                Assert.Null(view.HitTest(5, view.ClientSize.Height - 2).Node);
                // OnMouseClick is protected and is reached by reflection to raise a click without
                // a mouse.
                MethodInfo click = typeof(Control).GetMethod("OnMouseClick", BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (MouseButtons button in new[] { MouseButtons.Right, MouseButtons.Left })
                    click.Invoke(view, new object[] { new MouseEventArgs(button, 1, 5, view.ClientSize.Height - 2, 0) });
                Assert.Equal("RNY", view.SelectedNode.Name);
                Assert.Empty(tree.ContextMenuStrip.Items);
                Assert.True(DimeApplication.fwrFile.IsMatchingDevice("R230a", "image.sx7"));
                Assert.False(DimeApplication.fwrFile.IsMatchingDevice("R1200", "image.sx7"));

                view.SelectedNode = view.Nodes[0];
                dm.DeleteNoNotify(small);
                dm.DeleteNoNotify(large);

                // A spec file that names a group, its product and a box alike is read; the name
                // filters as the group.
                string folder = Path.Combine(Path.GetTempPath(), "spec-" + System.Guid.NewGuid().ToString("N")), workingFolder = Directory.GetCurrentDirectory();
                Directory.CreateDirectory(Path.Combine(folder, "work"));
                Directory.CreateDirectory(Path.Combine(folder, "xml"));
                File.WriteAllText(Path.Combine(folder, "xml", "group-spec.xml"), "<groups><group name=\"R9\"><product name=\"R9\"><box sysdesc=\"R9\"/><box sysdesc=\"R9w\"/></product></group></groups>");
                try
                {
                    Directory.SetCurrentDirectory(Path.Combine(folder, "work"));
                    GroupInfo.Init();
                    Assert.Equal(new[] { "R9", "R9w" }, GroupInfo.GetFilterInfo("R9"));
                }
                finally
                {
                    // Restore the directory and reread the usual spec before deleting, so later
                    // tests see the normal groups.
                    Directory.SetCurrentDirectory(workingFolder);
                    GroupInfo.Init();
                    Directory.Delete(folder, true);
                }
            });
        }
    }
}
