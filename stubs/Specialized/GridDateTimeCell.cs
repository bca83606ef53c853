// Stand-in for the commercial grid control, written from what src/ calls.
using System;

namespace Divelements.SandGrid.Specialized
{
    public class GridDateTimeCell : GridTypedCell<DateTime>
    {
        public GridDateTimeCell()
            : this(DateTime.Today)
        {
        }

        public GridDateTimeCell(DateTime value)
            : base(value)
        {
        }
    }
}
