/*
 * Draws a centered check box in a grid cell and toggles a boolean value on a left click on the
 * glyph or on the space bar. The glyph size is measured lazily and feeds RectCheckBox, which both
 * hit testing and drawing use. While the cell holds focus it hooks the grid's PreviewKeyDown and
 * BeforeEdit events, unhooks them on leave, and cancels the text editor for itself. CheckedChanged
 * fires only from these user toggles, not when Value is set in code.
 */
using System;

using Divelements.SandGrid;
using Divelements.SandGrid.Rendering;

using System.Drawing;
using System.Windows.Forms;

using System.Windows.Forms.VisualStyles;

namespace Vector.CANalyzer.ExtendedSandGrid
{
	public class GridCheckBoxCell : GridExtendedCell
	{
        public event EventHandler CheckedChanged;


        #region Constructor
        public GridCheckBoxCell()
            : base()
        {
            this.Value = false;
        }


        public GridCheckBoxCell(bool value)
            : base()
        {
            this.Value = value;
        }
        #endregion


        #region Properties
        private bool mbValue = false;

        public bool Value
        {
            get
            {
                return mbValue;
            }
            set
            {
                // Text always mirrors the value as "1" or "0", even when the value is unchanged;
                // only a real change requests a redraw.
                bool bOldValue = mbValue;
                mbValue = value;
                this.Text = this.mbValue ? "1" : "0";

                if (bOldValue != mbValue)
                {
                    this.RedrawNeeded();
                }
            }
        }
        #endregion

        #region Hilfsvariablen und weitere Properties

        // Maus befindet sich über der Checkbox
        private bool mHot = false;

        // Breite und Höhe der Checkbox als Size-Variable
        private Size mSizeCB = Size.Empty;

        // Position des auszugebenen Elements in absoluten Koordinaten
        private Rectangle RectCheckBox
        {
            get
            {
                // Centers the glyph in ContentBounds one pixel above the middle, using integer
                // halves: for a 40x20 content area and a 13x13 glyph the offset is 20-6=14 across
                // and 10-6-1=3 down. While mSizeCB is still empty the rectangle has zero size, so
                // Contains never matches.
                Rectangle rectPos = this.ContentBounds;

                rectPos.Offset(this.ContentBounds.Width / 2 - this.mSizeCB.Width / 2,
                    this.ContentBounds.Height / 2 - this.mSizeCB.Height / 2 - 1);
                rectPos.Width  = this.mSizeCB.Width;
                rectPos.Height = this.mSizeCB.Height;

                return rectPos;
            }
        }

        // Leertaste schaltet den Wert um
        private void SandGrid_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // The handler is attached to the whole grid, so it acts only while this cell is
            // selected and is the grid's focused element.
            if (base.Selected && (base.Grid.SandGrid.FocusedElement == this))
            {
                if (this.IsCellEditable && (e.KeyCode == Keys.Space))
                {
                    this.Value = !this.Value;
                    this.FireEventCheckedChanged();
                }
            }
        }


        private void SandGrid_BeforeEdit(object sender, GridBeforeEditEventArgs e)
        {
            // Cancelling the edit for this cell keeps the grid from opening a text editor on it,
            // so the value changes only through the toggles.
            if (e.Column == this.ParentColumn && e.Row == this.ParentRow)
                e.Cancel = true;
        }


        #endregion

        #region Event Forwards
        private void FireEventCheckedChanged()
        {
            if (this.CheckedChanged != null)
            {
                this.CheckedChanged(this, System.EventArgs.Empty);
            }
        }
        #endregion

        #region Mouse related methods
        /// <summary>Zeichnet den Rahmen des Check-Buttons neu wenn die Maus den Check-Button betritt.</summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (this.IsCellEditable)
            {
                // Maps the current cursor position into grid coordinates, the same space
                // RectCheckBox uses, and redraws only when the hot state flips.
                Point pt = Grid.SandGrid.PointToGrid(Grid.SandGrid.PointToClient(Cursor.Position));
                if (this.RectCheckBox.Contains(pt) && mHot == false)
                {
                    mHot = true;
                    base.RedrawNeeded();
                }
                else if (!this.RectCheckBox.Contains(pt) && mHot == true)
                {
                    mHot = false;
                    base.RedrawNeeded();
                }
            }
        }

        protected override void OnEnter()
        {
            base.OnEnter();
            // Handlers are attached for each focus and removed in OnLeave; removing with a new
            // delegate works because delegates with the same target and method compare equal.
            Grid.SandGrid.PreviewKeyDown += new PreviewKeyDownEventHandler(SandGrid_PreviewKeyDown);
            Grid.SandGrid.BeforeEdit += new GridBeforeEditEventHandler(SandGrid_BeforeEdit);
        }

        protected override void OnLeave()
        {
            base.OnLeave();
            Grid.SandGrid.PreviewKeyDown -= new PreviewKeyDownEventHandler(SandGrid_PreviewKeyDown);
            Grid.SandGrid.BeforeEdit -= new GridBeforeEditEventHandler(SandGrid_BeforeEdit);
        }

        protected override void OnMouseLeave()
        {
            base.OnMouseLeave();
            if (mHot == true)
            {
                mHot = false;
                base.RedrawNeeded();
            }
        }

        /// <summary>
        /// Schaltet den Wert um wenn der Check-Button mit der linken Maustaste angeklickt wird.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // If no Draw has measured the glyph yet, it is measured here with a temporary
            // Graphics, so the hit test below has a real rectangle; that Graphics is disposed
            // right after.
            if (this.mSizeCB == Size.Empty)
            {
                Graphics graphics = Grid.SandGrid.CreateGraphics();

                this.mSizeCB = CheckBoxRenderer.GetGlyphSize(
                    graphics,
                    CheckBoxState.CheckedNormal);

                graphics.Dispose();
            }


            Point pt = Grid.SandGrid.PointToGrid(Grid.SandGrid.PointToClient(Cursor.Position));
            // Only a left click inside the glyph of an editable cell toggles the value and raises
            // CheckedChanged; clicks elsewhere in the cell change nothing here.
            if (this.RectCheckBox.Contains(pt) && e.Button == MouseButtons.Left)
            {
                if (this.IsCellEditable)
                {
                    this.Value = !this.Value;
                    this.FireEventCheckedChanged();
                }
            }

        }

        /// <summary>
        /// Zeichnet die gesamte Zelle neu.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="rowFont"></param>
        /// <param name="rowSelected"></param>
        /// <param name="textFormat"></param>
        protected override void Draw(RenderingContext context, Font rowFont, bool rowSelected, TextFormattingInformation textFormat)
        {
            if (this.mCellCore.CellInClipRectangle(base.Grid.SandGrid, context.Graphics, base.Bounds))
            {
                // The glyph size is measured again on every paint, so mSizeCB follows the graphics
                // that each paint uses.
                this.mSizeCB = CheckBoxRenderer.GetGlyphSize(
                    context.Graphics,
                    CheckBoxState.UncheckedNormal);



                this.mCellCore.DrawBackground(context.Graphics, base.BackColor);
                this.mCellCore.DrawSelectionIfNecessary(context, rowSelected);


                // When the content area is narrower or shorter than the glyph, only the background
                // and selection are drawn.
                if (base.ContentBounds.Width < this.mSizeCB.Width ||
                    base.ContentBounds.Height < this.mSizeCB.Height)
                {
                    return;
                }
                Rectangle rectPos = RectCheckBox;

                // An enabled cell in an enabled grid picks the hot or normal state from mHot;
                // otherwise the cell gets the overlay plus a disabled glyph.
                if (base.Grid.SandGrid.Enabled && this.Enabled)
                {
                    CheckBoxState state;
                    if (this.Value)
                    {
                        state = mHot ? CheckBoxState.CheckedHot : CheckBoxState.CheckedNormal;
                    }
                    else
                    {
                        state = mHot ? CheckBoxState.UncheckedHot : CheckBoxState.UncheckedNormal;
                    }

                    CheckBoxRenderer.DrawCheckBox(context.Graphics, rectPos.Location, state);

                }
                else
                {
                    this.mCellCore.DrawDisabledOverlayColor(context.Graphics);

                    if (this.Value)
                    {
                        CheckBoxRenderer.DrawCheckBox(context.Graphics, rectPos.Location, CheckBoxState.CheckedDisabled);
                    }
                    else
                    {
                        CheckBoxRenderer.DrawCheckBox(context.Graphics, rectPos.Location, CheckBoxState.UncheckedDisabled);
                    }
                }
            }
        }


        #endregion
    }
}
