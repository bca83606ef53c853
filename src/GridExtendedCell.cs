/*
 * Base cell for the extended grid. It keeps a GridExtendedCellCore that holds the editing and
 * enabled state and does the shared work, and it forwards focus and mouse notifications to that
 * core. For presses and releases the cell passes its own MouseDown or MouseUp delegate, which is
 * null when nobody has subscribed, so the core can raise these events. The subclasses in this
 * document build on it and reach the core through mCellCore.
 */
using Divelements.SandGrid;
using Divelements.SandGrid.Rendering;

using System.Windows.Forms;
using System.Drawing;


namespace Vector.CANalyzer.ExtendedSandGrid
{
	public class GridExtendedCell : GridCell, IExtendedGridCell
	{
		protected GridExtendedCellCore mCellCore;

		public event MouseEventHandler MouseDown;
		public event MouseEventHandler MouseUp;

		public GridExtendedCell()
			: base()
		{
			this.mCellCore = new GridExtendedCellCore(this);
		}

		public GridExtendedCell(string text)
			: base(text)
		{
			this.mCellCore = new GridExtendedCellCore(this);
		}

		public GridExtendedCell(string text, Image image)
			: base(text, image)
		{
			this.mCellCore = new GridExtendedCellCore(this);
		}

		public GridExtendedCell(string text, Image image, Font font)
			: base(text, image, font)
		{
			this.mCellCore = new GridExtendedCellCore(this);
		}


		#region Properties
		public bool AllowEditing
		{
			get
			{
				return this.mCellCore.AllowEditing;
			}
			set
			{
				this.mCellCore.AllowEditing = value;
			}
		}


		public bool Enabled
		{
			get
			{
				return this.mCellCore.Enabled;
			}
			set
			{
				this.mCellCore.Enabled = value;
				// Changing Enabled always requests a redraw, so the disabled overlay appears or
				// disappears at once.
				base.RedrawNeeded();
			}
		}


		public virtual bool IsCellEditable
		{
			get
			{
				return this.mCellCore.CanUserEditCell;
			}
		}
		#endregion


		protected override void OnEnter()
		{
			base.OnEnter();
			this.mCellCore.OnEnter();
		}

		protected override void OnLeave()
		{
			base.OnLeave();
			this.mCellCore.OnLeave();
		}


		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			this.mCellCore.OnMouseDown(e, this.MouseDown);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			this.mCellCore.OnMouseUp(e, this.MouseUp);
		}


		protected override void Draw(RenderingContext context, Font rowFont, bool rowSelected, TextFormattingInformation textFormat)
		{
			if (this.mCellCore.CellInClipRectangle(base.Grid.SandGrid, context.Graphics, base.Bounds))
			{
				base.Draw(context, rowFont, rowSelected, textFormat);

				if (!this.Enabled || !base.Grid.SandGrid.Enabled)
				{
					// The overlay is drawn here only for this exact type; subclasses decide
					// themselves where the overlay goes relative to their own content.
					if (this.GetType() == typeof(GridExtendedCell))
					{
						this.mCellCore.DrawDisabledOverlayColor(context.Graphics);
					}
				}
			}
		}
	}
}
