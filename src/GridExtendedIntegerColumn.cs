/*
 * Integer-column counterpart of GridExtendedColumn. On top of GridIntegerColumn it adds the same
 * spanning width, redraw helper and MouseDown and MouseUp events, and it hands header sizing and
 * event raising to a GridExtendedColumnCore. CreateCell produces GridExtendedIntegerCell objects,
 * and GridTrackBarColumn builds on this class.
 */
using Divelements.SandGrid;
using Divelements.SandGrid.Specialized;
using Divelements.SandGrid.Rendering;

using System.Windows.Forms;
using System.Drawing;

namespace Vector.CANalyzer.ExtendedSandGrid
{
    public class GridExtendedIntegerColumn : GridIntegerColumn, IExtendedGridColumn
    {
        #region IExtendedGridColumn Members

        /// <summary>
        /// Defaults to 1, and the setter stores any value as given.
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

        public GridExtendedIntegerColumn()
            : base()
        {
            this.mColumnCore = new GridExtendedColumnCore(this);
        }

        public GridExtendedIntegerColumn(string text, int width)
            : base(text, width)
        {
            this.mColumnCore = new GridExtendedColumnCore(this);
        }


        protected override Size MeasureCore(Graphics graphics, TextFormattingInformation textFormat, bool rtl)
        {
            // The header height doubles plus one pixel when the owning grid has bands enabled; the
            // width, and the height in the non-band case, keep the base measurement.
            return this.mColumnCore.MeasureCore(graphics, textFormat, rtl, base.MeasureCore(graphics, textFormat, rtl));
        }


        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // The event is raised after the base column has handled the press, with the column as
            // sender.
            this.mColumnCore.OnMouseDown(e, this.MouseDown);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            this.mColumnCore.OnMouseUp(e, this.MouseUp);
        }


	    public override GridCell CreateCell()
	    {
		    return new GridExtendedIntegerCell();
	    }
    }
}
