/*
 * Checks that the grid's scroll bars scroll both cells and headers and raise GridScrolling with
 * the form's matching scroll properties. Arrow clicks go through protected handlers invoked by
 * reflection. Presses in grid coordinates then show which row and which header column now lie
 * under fixed control positions.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Divelements.SandGrid;
using Vector.CANalyzer.ExtendedSandGrid;
using Xunit;

namespace GridTests
{
    public class ScrollingTests
    {
        [Fact]
        public void ScrollBarsMoveTheCellsAndRaiseGridScrolling()
        {
            // Six 100-pixel columns (600 pixels) and thirty rows exceed the 500 by 300 form, so
            // both bars are shown.
            GridExtendedColumn[] columns = Enumerable.Range(0, 6).Select(i => new GridExtendedColumn("C" + i, 100)).ToArray();
            using (TestGrid grid = new TestGrid(30, columns))
            {
                VScrollBar vertical = grid.Controls.OfType<VScrollBar>().Single();
                HScrollBar horizontal = grid.Controls.OfType<HScrollBar>().Single();
                Assert.True(vertical.Visible);
                Assert.True(horizontal.Visible);
                List<string> raised = new List<string>();
                grid.GridScrolling += delegate(object sender, GridScrollArgs e)
                {
                    // The properties are compared by reference with the form's VerticalScroll or
                    // HorizontalScroll for the event's orientation; a mismatch is written into the
                    // text and fails the check below.
                    bool parents = e.ScrollProperties == (e.ScrollOrientation == ScrollOrientation.VerticalScroll ? (ScrollProperties)grid.Form.VerticalScroll : grid.Form.HorizontalScroll);
                    raised.Add(e.ScrollOrientation + (parents ? "" : " with wrong properties"));
                };
                int header = grid[0, 0].Bounds.Y;

                ClickArrow(vertical, new Point(vertical.Width / 2, vertical.Height - 3));
                ClickArrow(horizontal, new Point(horizontal.Width - 3, horizontal.Height / 2));
                // Distinct lets one arrow click raise the event more than once, but the first
                // vertical event must come before the first horizontal one.
                Assert.Equal(new[] { "VerticalScroll", "HorizontalScroll" }, raised.Distinct());

                Point offset = grid.PointToGrid(Point.Empty);
                // Adding the offset back gives the control point (5, header + 5), just under the
                // header, which after one vertical arrow step hits row 1.
                grid.Press(new Point(offset.X + 5, offset.Y + header + 5));
                Assert.Same(grid[1, 0], grid.FocusedElement);
                string pressed = "";
                columns[1].MouseDown += delegate { pressed = "column 1"; };
                // The header press lands at control x 85, inside column 0 before scrolling; column
                // 1 receiving it shows header hits follow the horizontal scroll.
                grid.Press(new Point(offset.X + 85, 5));
                Assert.Equal("column 1", pressed);
            }
        }

        /// <summary>
        /// The callers pass a point near the bar's far end, on its down or right arrow.
        /// </summary>
        private static void ClickArrow(ScrollBar scrollBar, Point point)
        {
            MethodInfo down = typeof(Control).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.NonPublic);
            MethodInfo up = typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic);
            down.Invoke(scrollBar, new object[] { new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0) });
            up.Invoke(scrollBar, new object[] { new MouseEventArgs(MouseButtons.Left, 1, point.X, point.Y, 0) });
        }
    }
}
