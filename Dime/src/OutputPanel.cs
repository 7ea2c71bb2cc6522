using System;
using System.Windows.Forms;

namespace Dime
{
    public partial class OutputPanel : ToolWindow
    {
        private BindingSource bsDevices = new BindingSource();
        private DeviceManager dm;

        public OutputPanel(DeviceManager _dm)
        {
            dm = _dm;
            // The grid exists only after InitializeComponent, so UpdateView has to come after it.
            InitializeComponent();
            UpdateView();
            dataGridView.VisibleChanged += delegate { UpdateView(); };
        }

        public void UpdateView()
        {
            // The grid lets go of the old list before it changes, and binds the new columns at the end
            // at the first (newest) line, not at the old list's position.
            dataGridView.DataSource = null;
            // Without a current device, the previous binding stays.
            if (dm.CurrentDevice != null)
                bsDevices.DataSource = dm.CurrentDevice.AllLogs;
            bsDevices.Position = 0;

            dataGridView.Columns.Clear();
            // Only the icon and text columns are shown. Their DataPropertyName values must match
            // UILogMsg property names.
            dataGridView.AutoGenerateColumns = false;
            dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCellsExceptHeaders;
            {
                var c = new DataGridViewImageColumn();
                this.dataGridView.Columns.Add(c);
                c.Width = 32;
                c.DataPropertyName = "IconLogType";
                c.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            }
            int index = dataGridView.Columns.Add("MsgStr", "MsgStr");
            dataGridView.Columns[index].DataPropertyName = "MsgStr";
            dataGridView.Columns[index].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridView.Columns[index].DefaultCellStyle.WrapMode = DataGridViewTriState.True;

            dataGridView.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

            // Mono's grid throws when a new line moves its position while it shows no rows (the
            // panel hidden), and the device's log update stops there: it is bound only while shown.
            if (dataGridView.Visible)
                dataGridView.DataSource = bsDevices;
            if (dataGridView.Rows.Count > 0)
            {
                // The newest log is first, so this scrolls to it.
                dataGridView.FirstDisplayedScrollingRowIndex = 0;
            }
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            // Clears every selection so that no row ever shows as highlighted.
            if (dataGridView.CurrentRow != null)
                dataGridView.CurrentRow.Selected = false;
        }
    }
}
