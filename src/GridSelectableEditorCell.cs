/*
 * Keeps two editor types: its own choice, set through a constructor or EditorType, and the
 * column's editor, saved again on each entry. A null choice keeps the column's own editor for this
 * cell.
 */
using System;

using Divelements.SandGrid;
using Divelements.SandGrid.Rendering;
using System.Drawing;

namespace Vector.CANalyzer.ExtendedSandGrid
{
	/// <summary>
	/// Cell that chooses its own editor. On entry it sets its editor type on the parent column,
	/// because the column's editor is shared by all of its cells, and on leave it puts the
	/// column's own editor back.
	/// </summary>
	public class GridSelectableEditorCell : GridExtendedCell
	{
		#region constructors
		public GridSelectableEditorCell()
			: base()
		{
			this.mTypeEditor = null;
		}

		public GridSelectableEditorCell(Type editor)
			: base()
		{
			this.mTypeEditor = editor;
		}

		public GridSelectableEditorCell(string text, Type editor)
			: base(text)
		{
			this.mTypeEditor = editor;
		}

		public GridSelectableEditorCell(string text, Image image, Type editor)
			: base(text, image)
		{
			this.mTypeEditor = editor;
		}

		public GridSelectableEditorCell(string text, Image image, Font font, Type editor)
			: base(text, image, font)
		{
			this.mTypeEditor = editor;
		}

		#endregion

		#region properties

		private Type mTypeEditor;
		private Type mTypeColumnEditor;
		public Type EditorType
		{
			get
			{
				return this.mTypeEditor;
			}
			set
			{
				this.mTypeEditor = value;
				// The change applies at once only while this cell is the focused element;
				// otherwise the new type takes effect at the next OnEnter.
				if (base.Grid != null && base.Grid.SandGrid.FocusedElement == this)
				{
					base.ParentColumn.EditorType = this.mTypeEditor;
				}
			}
		}
		#endregion


		#region GridCell overrides

		protected override void OnEnter()
		{
			base.OnEnter();

			if (base.ParentColumn != null)
			{
				// The column's editor is saved before it is replaced; doing these steps the other
				// way round would save this cell's type and leave it on the column after leave.
				this.mTypeColumnEditor = base.ParentColumn.EditorType;
			}
			if (this.mTypeEditor != null && base.ParentColumn != null)
			{
				base.ParentColumn.EditorType = this.mTypeEditor;
			}
		}

		protected override void OnLeave()
		{
			base.OnLeave();

			if (base.ParentColumn != null)
			{
				// Restores the saved type even when this cell set none, which just writes back the
				// value that was already there.
				base.ParentColumn.EditorType = this.mTypeColumnEditor;
			}
		}
		
		protected override void Draw(RenderingContext context, Font rowFont, bool rowSelected, TextFormattingInformation textFormat)
		{
			base.Draw(context, rowFont, rowSelected, textFormat);

			// Unlike the base Draw, which overlays only for its own exact type, this override
			// draws the overlay itself.
			if (!this.Enabled || !base.Grid.SandGrid.Enabled)
			{
				this.mCellCore.DrawDisabledOverlayColor(context.Graphics);
			}
		}
		#endregion
	}
}
