using System;
using System.Drawing;
using System.Windows.Forms;

using Divelements.SandGrid;
using Divelements.SandGrid.Rendering;

namespace Vector.CANalyzer.ExtendedSandGrid
{
	/// <summary>
	/// Shared editing state and drawing helpers for the extended cells. The owning cell passes its
	/// enter, leave and mouse events on to it.
	/// </summary>
	public class GridExtendedCellCore
	{
		private bool mSuppressSingleClickEdit = false;
		private GridCell mGridCell;
		private bool _AllowEditing = true;
		private bool _Enabled = true;

		public GridExtendedCellCore(GridCell gridCell)
		{
			this.mGridCell = gridCell;
		}

		public bool AllowEditing
		{
			get { return _AllowEditing; }
			set { this._AllowEditing = value; }
		}
		
		public bool Enabled
		{
			get { return _Enabled; }
			set { this._Enabled = value; }
		}

		public bool CanUserEditCell
		{
			// A cell is editable only if it allows editing, it is enabled, and its column allows
			// editing.
			get { return _AllowEditing && _Enabled && mGridCell.ParentColumn.AllowEditing; }
		}


		public void DrawBackground(Graphics graphics, Color clrBackground)
		{
			if (mGridCell != null)
			{
				using (Brush backBrush = new SolidBrush(clrBackground))
				{
					graphics.FillRectangle(backBrush, CalculateCellRectangle());
				}
			}
		}

		/// <summary>
		/// Draw a transparent overlay on a grid cell to indicate its status.
		/// 
		/// This is used e.g. for readonly cells.
		/// </summary>
		/// <param name="graphics">Grid drawing context</param>
		public void DrawDisabledOverlayColor(Graphics graphics)
		{
			// 50% alpha over the content area, so the cell text stays readable under the grey.
			using (SolidBrush brush = new SolidBrush(Color.FromArgb(128, SystemColors.ControlLight)))
			{
				graphics.FillRectangle(brush, this.mGridCell.ContentBounds);
			}
		}



		/// <summary>
		/// This function draws Selection-Rectangles on all Cells - if a cell has an Editor
		/// that is visible and behaves custom, it might occur that selectionrectangles are
		/// not drawn correctly – the custom drawing then has to take place in the editor-control
		/// itself
		/// </summary>
		/// <param name="context">Drawing context</param>
		/// <param name="rowSelected">True, if the row the cell resides in is selected</param>
		public bool DrawSelectionIfNecessary(RenderingContext context, bool rowSelected)
		{
			bool bDrawFocus = false;
			#region draw selection rectangles

			// Check, if the current cell has the focus
			if ((context.CellWithFocus == mGridCell) && (context.FocusRectanglesEnabled == true)
				&& (mGridCell.Grid.SandGrid.SelectedElementCount <= 1))
			{
				bDrawFocus = true;

				// If cell is selected and/or parentRow is selected and focused
				if (((mGridCell.Selected == true) || (rowSelected == true)) && (mGridCell.Grid.SandGrid.Focused))
				{
					context.Renderer.DrawSelectionRectangle(context.Graphics, mGridCell.SelectionBounds, true, true, true);
				}
				// if cell is selected and/or parentRow is selected and NOT focused
				else if (((mGridCell.Selected == true) || (rowSelected == true)) && (mGridCell.Grid.SandGrid.Focused == false))
				{
					if (mGridCell.Grid.SandGrid.HideSelection == false)
					{
						// sets second parameter for lighter rectangle
						context.Renderer.DrawSelectionRectangle(context.Graphics, mGridCell.SelectionBounds, true, false, false);
					}
				}
				else
				{
					// sets second parameter for lighter rectangle
					context.Renderer.DrawSelectionRectangle(context.Graphics, mGridCell.SelectionBounds, false, true, true);
				}
			}
			// Check, if the current cell is selected but has no focus
			else if ((mGridCell.Grid.SandGrid.SelectedElementCount > 1) && (mGridCell.Grid.SandGrid.SelectedElements.Contains(mGridCell) == true))
			{
				if (mGridCell.Grid.SandGrid.Focused)
				{
					context.Renderer.DrawSelectionRectangle(context.Graphics, mGridCell.SelectionBounds, true, true, false);
				}
				else if (mGridCell.Grid.SandGrid.Focused == false)
				{
					context.Renderer.DrawSelectionRectangle(context.Graphics, mGridCell.SelectionBounds, true, false, false);
				}
			}

			#endregion
			return bDrawFocus;
		}

		void SandGrid_BeforeEdit(object sender, GridBeforeEditEventArgs e)
		{
			//  prevent individual cell in same row from being editable
			if ( mGridCell is IExtendedGridCell )
			{
				// Cancels editing only for this cell's own row and column, so the other cells in
				// the row can still be edited.
				if ((e.Column == mGridCell.ParentColumn) && (e.Row == mGridCell.ParentRow)
					&& (((mGridCell as IExtendedGridCell).IsCellEditable) == false))
				{
					e.Cancel = true;
				}
			}
		}

		public void OnEnter()
		{
			this.mGridCell.Grid.SandGrid.BeforeEdit += new GridBeforeEditEventHandler(SandGrid_BeforeEdit);
		}

		public void OnLeave() 
		{
			this.mGridCell.Grid.SandGrid.BeforeEdit -= new GridBeforeEditEventHandler(SandGrid_BeforeEdit);
		}

		public void OnMouseDown(MouseEventArgs e, MouseEventHandler mouseDownHandler)
		{
			// Check for Singleclickedit
			if ((e.Button == MouseButtons.Left) && (this.mGridCell.Grid.SandGrid is ExtendedSandGrid))
			{
				ExtendedSandGrid extGrid = ((ExtendedSandGrid)this.mGridCell.Grid.SandGrid);

				if (extGrid.ExtendedMouseEditMode == ExtendedMouseEditMode.SingleClick)
				{
					// SuppressSingleClickEdit lets a cell handle the click itself (the combo
					// button) without starting an edit.
					if ((this.mGridCell.ParentColumn != null) && (this.mGridCell.ParentRow != null)
						&& (this.mGridCell.ParentColumn.AllowEditing) && (this.mGridCell.ParentRow.AllowEditing)
						&& (this.mSuppressSingleClickEdit == false))
					{
						this.mGridCell.ParentRow.BeginEdit(this.mGridCell.ParentColumn);
					}
				}
			}

			// Call the eventhandler
			if (mouseDownHandler != null)
			{
				mouseDownHandler(this.mGridCell, e);
			}
		}

		public void OnMouseUp(MouseEventArgs e, MouseEventHandler mouseUpHandler)
		{
			// Call the eventhandler
			if (mouseUpHandler != null)
			{
				mouseUpHandler(this.mGridCell, e);
			}
		}

		public bool CellInClipRectangle(SandGridBase grid, Graphics graphics, Rectangle bounds)
		{
			if (graphics.VisibleClipBounds.IntersectsWith(bounds))
			{
				return true;
			}

			return false;
		}

		public Rectangle CalculateGlobalRectangle(Rectangle localRectangle)
		{
			// Converts from screen to client and then back to screen, using the grid as the
			// reference both ways.
			return this.mGridCell.Grid.SandGrid.RectangleToScreen(this.mGridCell.Grid.SandGrid.RectangleToClient(localRectangle));
		}

		/// <summary>
		/// Calculate cell rectangle in full screen coordinates from cell-coordinates
		/// </summary>
		/// <returns>Rectangle in full screen coordinates</returns>
		public Rectangle CalculateCellRectangle()
		{
			// One pixel narrower and shorter than the bounds, so the fill stays inside the grid
			// lines.
			Rectangle rect = new Rectangle(this.mGridCell.Bounds.Location.X, this.mGridCell.Bounds.Location.Y, this.mGridCell.Bounds.Size.Width - 1, this.mGridCell.Bounds.Size.Height - 1);

			return CalculateGlobalRectangle(rect);
		}

		public bool SuppressSingleClickEdit
		{
			get { return mSuppressSingleClickEdit; }
			set { mSuppressSingleClickEdit = value; }
		}
	}
}
