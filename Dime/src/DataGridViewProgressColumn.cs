/*
 * A grid column built on the image column whose template cell is a DataGridViewProgressCell, so
 * its new cells use that type.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;

namespace Dime
{
    public class DataGridViewProgressColumn : DataGridViewImageColumn
    {
        public DataGridViewProgressColumn()
        {
            this.CellTemplate = new DataGridViewProgressCell();
        }
    }
}
