// Stand-in for the MultiColumnComboBox control (not to be had): a ComboBox that draws each item's
// public properties side by side in columns, each as wide as its widest text, and drops down as
// wide as its columns.
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MultiColumnComboBox
{
    public class MultiColumnComboBox : ComboBox
    {
        private int ColumnWidth(PropertyDescriptor column, Font font)
        {
            return Items.Cast<object>().Max(item => TextRenderer.MeasureText(System.Convert.ToString(column.GetValue(item)), font).Width) + 8;
        }

        protected override void OnDropDown(System.EventArgs e)
        {
            if (Items.Count > 0)
                DropDownWidth = System.Math.Max(Width, TypeDescriptor.GetProperties(Items[0]).Cast<PropertyDescriptor>().Sum(column => ColumnWidth(column, Font)));
            base.OnDropDown(e);
        }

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
                        int width = ColumnWidth(column, e.Font);
                        e.Graphics.DrawString(System.Convert.ToString(column.GetValue(item)), e.Font, brush,
                            new RectangleF(x, e.Bounds.Y, width, e.Bounds.Height));
                        x += width;
                    }
                }
            }
            e.DrawFocusRectangle();
            base.OnDrawItem(e);
        }
    }
}
