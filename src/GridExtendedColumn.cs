/*
 * Column base for the extended grid. It creates GridExtendedCell cells, raises its own MouseDown
 * and MouseUp events after the base handling with the column as sender, and lets
 * GridExtendedColumnCore adjust the header size that the base column measured.
 */
using Divelements.SandGrid;
using Divelements.SandGrid.Rendering;

using System.Windows.Forms;
using System.Drawing;

namespace Vector.CANalyzer.ExtendedSandGrid
{
	public class GridExtendedColumn : GridColumn, IExtendedGridColumn
	{
		#region IExtendedGridColumn Members

		/// <summary>
		/// Starts at 1 and is stored without checks; the setter accepts any integer, including zero
		/// or negative values.
		/// </summary>
		private int _SpanningWidth = 1;
		public int SpanningWidth
		{
			get
			{
				return this._SpanningWidth;
			}
			set
			{
				this._SpanningWidth = value;
			}
		}


		public void RedrawColumn()
		{
			this.RedrawNeeded(true);
		}


		public event MouseEventHandler MouseDown;
		public event MouseEventHandler MouseUp;
		#endregion

		private GridExtendedColumnCore mColumnCore;


		public GridExtendedColumn()
			: base()
		{
			this.mColumnCore = new GridExtendedColumnCore(this);
		}

		public GridExtendedColumn(string text)
			: base(text)
		{
			this.mColumnCore = new GridExtendedColumnCore(this);
		}

		public GridExtendedColumn(string text, int width)
			: base(text, width)
		{
			this.mColumnCore = new GridExtendedColumnCore(this);
		}


		public override GridCell CreateCell()
		{
			return new GridExtendedCell();
		}


		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			this.mColumnCore.OnMouseDown(e, this.MouseDown);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			this.mColumnCore.OnMouseUp(e, this.MouseUp);
		}


		protected override Size MeasureCore(Graphics graphics, TextFormattingInformation textFormat, bool rtl)
		{
			// The base size is measured first and then handed to the core, which may change only
			// its height.
			return this.mColumnCore.MeasureCore(graphics, textFormat, rtl, base.MeasureCore(graphics, textFormat, rtl));
		}
	}
}
