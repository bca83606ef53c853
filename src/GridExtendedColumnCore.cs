/*
 * Shared helper for extended columns. It holds the owning column, adjusts measured header sizes,
 * and raises column mouse events with that column, not the helper, as the sender.
 */
using Divelements.SandGrid;
using Divelements.SandGrid.Rendering;

using System.Drawing;
using System.Windows.Forms;

namespace Vector.CANalyzer.ExtendedSandGrid
{
	internal class GridExtendedColumnCore
	{
		private GridColumn mGridColumn;


		public GridExtendedColumnCore(GridColumn gridColumn)
		{
			this.mGridColumn = gridColumn;
		}


		#region Measuring Core
		public Size MeasureCore(
			Graphics graphics, TextFormattingInformation textFormat, bool rtl, 
			Size sizeHeaderOriginal)
		{
			Size sizeHeader = sizeHeaderOriginal;

			if (this.mGridColumn != null)
			{
				if (this.mGridColumn.Grid.SandGrid is ExtendedSandGrid)
				{
					// With bands enabled the header becomes two rows plus a one-pixel gap, so a
					// height of 20 becomes 41; on any other grid the base size is returned
					// unchanged.
					sizeHeader.Height = (this.mGridColumn.Grid.SandGrid as ExtendedSandGrid).EnableBands ? sizeHeader.Height * 2 + 1 : sizeHeader.Height;
				}
			}

			return sizeHeader;
		}
		#endregion

		#region MouseDown
		public void OnMouseDown(MouseEventArgs e, MouseEventHandler mouseDownHandler)
		{
			if (mouseDownHandler != null)
			{
				mouseDownHandler(this.mGridColumn, e);
			}
		}
		#endregion

		#region MouseUp
		public void OnMouseUp(MouseEventArgs e, MouseEventHandler mouseUpHandler)
		{
			if (mouseUpHandler != null)
			{
				mouseUpHandler(this.mGridColumn, e);
			}
		}
		#endregion
	}
}
