// Stand-in for the MultiColumnComboBox control (not to be had): a ComboBox that draws each item's
// public properties side by side in columns.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace MultiColumnComboBox
{
    public class MultiColumnComboBox : ComboBox
    {
        private const int ColumnWidth = 120;

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                object item = Items[e.Index];
                PropertyDescriptorCollection columns = TypeDescriptor.GetProperties(item);
                int x = e.Bounds.X;
                using (Brush brush = new SolidBrush(e.ForeColor))
                {
                    if (columns.Count == 0)
                        e.Graphics.DrawString(GetItemText(item), e.Font, brush, x, e.Bounds.Y);
                    foreach (PropertyDescriptor column in columns)
                    {
                        e.Graphics.DrawString(System.Convert.ToString(column.GetValue(item)), e.Font, brush,
                            new RectangleF(x, e.Bounds.Y, ColumnWidth, e.Bounds.Height));
                        x += ColumnWidth;
                    }
                }
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
