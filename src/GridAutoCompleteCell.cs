/*
 * Sets up the grid's autocomplete text box editor for this cell. While the cell is entered, it
 * listens to the grid's BeforeEdit event. When an edit starts on this cell, it gives the editor
 * the column's suggestion strings and a font. Drawing adds a disabled overlay.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Security.Permissions;

using Divelements.SandGrid;
using Divelements.SandGrid.Rendering;
using Divelements.SandGrid.Specialized;

namespace Vector.CANalyzer.ExtendedSandGrid
{
    /// <summary>
    /// Simple extended cell for previously defined autocomplete column.
    /// Should be only created by GridAutoCompleteColumn.CreateCell() method.
    /// </summary>
    public class GridAutoCompleteCell : GridExtendedCell
    {
        public GridAutoCompleteCell()
        {
        }

        public GridAutoCompleteCell(string text)
            : base(text)
        {
        }

        public GridAutoCompleteCell(string text, Image image)
            : base(text, image)
        {
        }

        public GridAutoCompleteCell(string text, Image image, Font font)
            : base(text, image, font)
        {
        }

        private void SandGrid_BeforeEdit(object sender, GridBeforeEditEventArgs e)
        {
            // The grid raises BeforeEdit for every cell, so this acts only when the edit targets
            // this cell's own column and row and the cell is editable.
            if (e.Editor is GridAutoCompleteTextBoxEditor &&
                ParentColumn is GridAutoCompleteColumn && e.Column == ParentColumn &&
                e.Row == ParentRow && IsCellEditable)
            {
                // UseCellFont decides whether the editor matches this cell's font or the column's
                // font.
                Font font = ParentColumn.UseCellFont ? Font : ParentColumn.Font;

                GridAutoCompleteTextBoxEditor editor = e.Editor as GridAutoCompleteTextBoxEditor;

                editor.Font = font;
                editor.AutoCompleteCustomSource = (ParentColumn as GridAutoCompleteColumn).AutoCompleteStrings;
                // SuggestAppend with CustomSource draws suggestions only from the column's
                // AutoCompleteStrings.
                editor.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
                editor.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            }
        }

        protected override void OnEnter()
        {
            base.OnEnter();
            // Each OnEnter adds one subscription, so it must be paired with OnLeave or the handler
            // would run once per extra subscription.
            Grid.SandGrid.BeforeEdit += new GridBeforeEditEventHandler(SandGrid_BeforeEdit);
        }

        protected override void OnLeave()
        {
            base.OnLeave();
            // A freshly created delegate still removes the earlier one, because delegates compare
            // equal by target and method.
            Grid.SandGrid.BeforeEdit -= new GridBeforeEditEventHandler(SandGrid_BeforeEdit);
        }

        protected override void Draw(Divelements.SandGrid.Rendering.RenderingContext context, Font rowFont, bool rowSelected, Divelements.SandGrid.Rendering.TextFormattingInformation textFormat)
        {
            // Cells whose bounds fall outside the clip rectangle are not painted at all.
            if (mCellCore.CellInClipRectangle(Grid.SandGrid, context.Graphics, Bounds))
            {
                base.Draw(context, rowFont, rowSelected, textFormat);
                // The overlay is drawn after the base content so it tints it when either the cell
                // or the whole grid is disabled.
                if (!Enabled || !Grid.SandGrid.Enabled)
                    mCellCore.DrawDisabledOverlayColor(context.Graphics);
            }
        }
    }
}
