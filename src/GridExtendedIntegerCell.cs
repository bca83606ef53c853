/*
 * An integer grid cell that hands its editing rules, enabled state and mouse handling to a
 * GridExtendedCellCore created in each constructor. OnEnter and OnLeave add and remove the core's
 * BeforeEdit handler, which cancels editing of this cell while IsCellEditable is false. Each mouse
 * event runs the base handler first and then the core, which may begin a single-click edit and
 * raises this cell's MouseDown or MouseUp event with the cell as sender.
 */
using System.Windows.Forms;
using System.Drawing;

using Divelements.SandGrid;
using Divelements.SandGrid.Rendering;

namespace Vector.CANalyzer.ExtendedSandGrid
{
	public class GridExtendedIntegerCell : Divelements.SandGrid.Specialized.GridIntegerCell, IExtendedGridCell
	{
		protected GridExtendedCellCore mCellCore;

		public event MouseEventHandler MouseDown;
		public event MouseEventHandler MouseUp;

		public GridExtendedIntegerCell()  {
			mCellCore = new GridExtendedCellCore(this);
		}

		public GridExtendedIntegerCell(int value)
			: 
            base(value) {
			mCellCore = new GridExtendedCellCore(this);
		}

		public bool AllowEditing
		{
			get { return mCellCore.AllowEditing; }
			set { mCellCore.AllowEditing = value; }
		}
		
		public bool Enabled
		{
			get { return mCellCore.Enabled; }
			set
			{
				mCellCore.Enabled = value;
				// Redraws so that the disabled overlay appears or disappears at once.
				RedrawNeeded();
			}
		}

		/// <summary>
		/// True only when the cell allows editing, is enabled and its column allows editing.
		/// </summary>
		public virtual bool IsCellEditable
		{
			get { return mCellCore.CanUserEditCell; }
		}

		protected override void Draw(RenderingContext context, Font rowFont, bool rowSelected, TextFormattingInformation textFormat)
		{
			if (mCellCore.CellInClipRectangle(this.Grid.SandGrid, context.Graphics, this.Bounds))
			{
				base.Draw(context, rowFont, rowSelected, textFormat);
                if (!Enabled || !Grid.SandGrid.Enabled)
				{
					// The exact type check limits the overlay to this class itself, so derived
					// types get no overlay from here.
					if (this.GetType() == typeof(GridExtendedIntegerCell))
					{
						mCellCore.DrawDisabledOverlayColor(context.Graphics);
					}
				}
            }
        }

		protected override void OnEnter()
		{
			base.OnEnter();
            mCellCore.OnEnter();
		}

		protected override void OnLeave()
		{
			base.OnLeave();
			mCellCore.OnLeave();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
 			mCellCore.OnMouseDown(e, this.MouseDown);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			mCellCore.OnMouseUp(e, this.MouseUp);
		}
	}
}
