#region Using Directives

using System;
using System.ComponentModel;

using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;



#endregion

namespace Dime
{
	class DataGridViewProgressCell : DataGridViewImageCell
	{
		// Used to make custom cell consistent with a DataGridViewImageCell
		static Image emptyImage;
		static DataGridViewProgressCell()
		{
			emptyImage = new Bitmap(1, 1, PixelFormat.Format32bppArgb);
		}
		public DataGridViewProgressCell() : base()
		{
			ValueType = typeof(int);
		}

		protected override object GetFormattedValue(object value,
			int rowIndex, ref DataGridViewCellStyle cellStyle,
			TypeConverter valueTypeConverter,
			TypeConverter formattedValueTypeConverter,
			DataGridViewDataErrorContexts context)
		{
			// Return a shared blank image so the base image cell draws nothing from the value; the
			// bar and text are drawn in Paint instead.
			return emptyImage;
		}
		protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
			DataGridViewElementStates cellState, object value,
			object formattedValue, string errorText,
			DataGridViewCellStyle cellStyle,
			DataGridViewAdvancedBorderStyle advancedBorderStyle,
			DataGridViewPaintParts paintParts)
		{
			int progress;


			// Each row must be bound to a UINetworkDevice; any other bound item gives null here
			// and the next line throws.
			UINetworkDevice device = this.DataGridView.Rows[rowIndex].DataBoundItem as UINetworkDevice;

			progress = device.Device.GetActionProgess();
			string action = global::Translations.StringTable.GetStringOtherwiseId(device.Action);
			System.Drawing.Color progressColor = getColorForAction(device);

			float completePercent = progress / 100f;

			SolidBrush backBrush = new SolidBrush(cellStyle.BackColor);
			Brush foreBrush = new SolidBrush(progressColor);
			// Call the base class method to paint the default cell appearance.
			base.Paint(g, clipBounds, cellBounds, rowIndex,
				cellState, value, formattedValue, errorText,
				cellStyle, advancedBorderStyle,
				paintParts & ~DataGridViewPaintParts.ContentForeground);

			// Draw the progress bar and the text.
			string displayText = action;
			// The percentage shows only while running, so 0 and 100 show the action alone, e.g. 45
			// gives "Action 45%".
			if (progress > 0 && progress < 100)
			{
				displayText += " " + progress.ToString() + "%";
			}
			if (completePercent > 0)
			{
				// The bar is inset 2 pixels on each side; at 50% in a 104-pixel cell its width is
				// 52 - 4 = 48.
				using (SolidBrush barBrush = new SolidBrush(System.Drawing.Color.FromArgb(163, 189, 242)))
					g.FillRectangle(barBrush,
					  cellBounds.X + 2, cellBounds.Y + 2,
					  Convert.ToInt32((((float)completePercent *
					  cellBounds.Width) - 4)), cellBounds.Height - 4);
				g.DrawString(displayText, cellStyle.Font, foreBrush,
					  cellBounds.X + 6, cellBounds.Y + 2);
			}
			else
			{
				// With no progress, the current row uses the selection colour instead of the state
				// colour.
				if (this.DataGridView.CurrentRow != null && this.DataGridView.CurrentRow.Index == rowIndex)
				{
					using (SolidBrush selectionBrush = new SolidBrush(cellStyle.SelectionForeColor))
						g.DrawString(displayText, cellStyle.Font,
						selectionBrush,
						cellBounds.X + 6, cellBounds.Y + 2);
				}
				else
				{
					g.DrawString(displayText, cellStyle.Font, foreBrush,
						  cellBounds.X + 6, cellBounds.Y + 2);
				}
			}
			backBrush.Dispose();
			foreBrush.Dispose();
		}
		private System.Drawing.Color getColorForAction(UINetworkDevice device)
		{
			System.Drawing.Color progressColor = System.Drawing.Color.Black;
			// States are matched as exact strings; any other state falls back to black.
			if (device.State == "RequestSuccess")
				progressColor = System.Drawing.Color.Green;
			else if (device.State == "RequestFailed" || device.State == "LoginFailed")
				progressColor = System.Drawing.Color.Red;
			else if (device.State == "RequestCancelled")
				progressColor = System.Drawing.Color.Yellow;
			else
				progressColor = System.Drawing.Color.Black;
			return progressColor;
		}
	}
}
