/*
 * xUnit tests that drive a TestGrid with simulated pointer moves, presses, releases, clicks and
 * key strokes, then check the cells' values, text, raised events and drawn pixels. Each test
 * builds a grid from one or two columns and takes cells by row then column index. Event handlers
 * are anonymous delegates that count calls or record values, so the asserts can check both how
 * many events were raised and in what order. Two helpers serve the tests: Wait pumps window
 * messages for a time, and Pixels turns part of a picture into a string so two drawings can be
 * compared.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Divelements.SandGrid;
using Vector.CANalyzer.ExtendedSandGrid;
using Xunit;

namespace GridTests
{
    public class CellTests
    {
        [Fact]
        public void DisabledCellOrGridIsDrawnGreyed()
        {
            using (TestGrid grid = new TestGrid(new GridExtendedColumn("A", 80), new GridExtendedColumn("B", 80)))
            {
                ((GridExtendedCell)grid[0, 1]).Enabled = false;
                // With 80-pixel columns laid out from the left, x=70 falls inside column A and
                // x=150 inside column B. The points sit 5 pixels below the top of the first row.
                Point enabled = new Point(70, grid[0, 0].Bounds.Y + 5);
                Point disabled = new Point(150, enabled.Y);

                Bitmap picture = grid.Picture();
                Assert.Equal(SystemColors.Window.ToArgb(), picture.GetPixel(enabled.X, enabled.Y).ToArgb());
                Assert.NotEqual(SystemColors.Window.ToArgb(), picture.GetPixel(disabled.X, disabled.Y).ToArgb());

                // Disabling the whole grid must also grey the cell that is still enabled itself.
                grid.Enabled = false;
                Assert.NotEqual(SystemColors.Window.ToArgb(), grid.Picture().GetPixel(enabled.X, enabled.Y).ToArgb());
            }
        }

        [Fact]
        public void PressAndReleaseOnCellRaiseTheCellsMouseEvents()
        {
            using (TestGrid grid = new TestGrid(new GridExtendedColumn("A", 80), new GridExtendedIntegerColumn("B", 80)))
            {
                IExtendedGridCell cell = (IExtendedGridCell)grid[1, 1];
                // The string records both the order of the events and whether each one came from
                // the cell, so a single assert checks all of it.
                string raised = "";
                cell.MouseDown += delegate(object sender, MouseEventArgs e) { raised += sender == cell ? "down " : "wrong sender "; };
                cell.MouseUp += delegate(object sender, MouseEventArgs e) { raised += sender == cell ? "up" : "wrong sender"; };

                grid.ClickAt(TestGrid.Centre(grid[1, 1].Bounds));

                Assert.Equal("down up", raised);
            }
        }

        [Fact]
        public void ButtonCellClicksOnPressAndReleaseOrSpace()
        {
            using (TestGrid grid = new TestGrid(new GridButtonColumn("A", 80)))
            {
                GridButtonCell button = (GridButtonCell)grid[0, 0];
                int clicks = 0;
                button.Click += delegate { clicks++; };
                Point centre = TestGrid.Centre(button.Bounds);
                // The face is inset 2 pixels from the top, bottom and left, and is 70 of the
                // column's 80 pixels wide, keeping it clear of the cell's edges.
                Rectangle face = new Rectangle(2, button.Bounds.Y + 2, 70, button.Bounds.Height - 4);

                grid.MoveTo(centre);
                grid.Press(centre);
                // The drawing taken while the button is held must differ from the one after
                // release, which shows a pressed look.
                string pressed = Pixels(grid.Picture(), face);
                grid.Release(centre);
                Assert.Equal(1, clicks);
                Assert.NotEqual(Pixels(grid.Picture(), face), pressed);

                grid.Key(Keys.Space);
                Assert.Equal(2, clicks);

                // With editing turned off, neither a click nor Space may raise Click, so the count
                // stays at 2.
                button.AllowEditing = false;
                grid.ClickAt(centre);
                grid.Key(Keys.Space);
                Assert.Equal(2, clicks);
            }
        }

        [Fact]
        public void CheckBoxCellTogglesOnClickOrSpaceWhereItMayBeEdited()
        {
            GridCheckBoxColumn column = new GridCheckBoxColumn("A", 60);
            using (TestGrid grid = new TestGrid(column))
            {
                GridCheckBoxCell cell = (GridCheckBoxCell)grid[0, 0];
                int changes = 0;
                cell.CheckedChanged += delegate { changes++; };
                Point box = TestGrid.Centre(cell.Bounds);

                grid.ClickAt(box);
                Assert.True(cell.Value);
                Assert.Equal("1", cell.Text);
                grid.Key(Keys.Space);
                Assert.False(cell.Value);
                Assert.Equal("0", cell.Text);
                Assert.Equal(2, changes);

                // Clicking 20 pixels right of the box, and every click or Space below made while
                // the column or the cell is not editable, must leave the value false and the count
                // at 2.
                grid.ClickAt(new Point(box.X + 20, box.Y));
                column.AllowEditing = false;
                grid.ClickAt(box);
                grid.Key(Keys.Space);
                column.AllowEditing = true;
                cell.AllowEditing = false;
                grid.ClickAt(box);
                Assert.False(cell.Value);
                Assert.Equal(2, changes);
            }
        }

        [Fact]
        public void EditWithSelectionCellClicksOnItsButtonOnly()
        {
            using (TestGrid grid = new TestGrid(new GridEditWithSelectionColumn("A", 100), new GridExtendedColumn("B", 100)))
            {
                GridEditWithSelectionCell cell = (GridEditWithSelectionCell)grid[0, 0];
                int clicks = 0;
                cell.Click += delegate { clicks++; };
                // The button is taken to be at the right end of the cell, 10 pixels in from its
                // edge.
                Point button = new Point(cell.Bounds.Right - 10, TestGrid.Centre(cell.Bounds).Y);

                grid.ClickAt(new Point(20, button.Y));
                Assert.Equal(0, clicks);
                grid.ClickAt(button);
                Assert.Equal(1, clicks);

                // The pointer was last moved over column B, so a press and release at the button
                // without a move there first must not raise Click.
                grid.MoveTo(new Point(150, button.Y));
                grid.Press(button);
                grid.Release(button);
                Assert.Equal(1, clicks);
            }
        }

        [Fact]
        public void NumericUpDownCellSpinsWithinItsLimits()
        {
            using (TestGrid grid = new TestGrid(new GridNumericUpDownColumn("A", 80)))
            {
                GridNumericUpDownCell cell = (GridNumericUpDownCell)grid[0, 0];
                int changes = 0;
                cell.ValueChanged += delegate { changes++; };
                // The up arrow is found near the top of the cell and the down arrow near the
                // bottom, 8 pixels in from the right edge.
                Point up = new Point(cell.Bounds.Right - 8, cell.Bounds.Top + 3);
                Point down = new Point(up.X, cell.Bounds.Bottom - 3);

                grid.ClickAt(up);
                grid.ClickAt(up);
                // The cell starts at 0 and steps by 1: two ups give 2, one down gives 1, and each
                // step raises ValueChanged, for 3 changes.
                Assert.Equal(2, cell.Value);
                Assert.Equal("2", cell.Text);
                grid.ClickAt(down);
                Assert.Equal(1, cell.Value);
                Assert.Equal(3, changes);

                cell.Maximum = 1;
                grid.ClickAt(up);
                Assert.Equal(1, cell.Value);
                cell.Minimum = 1;
                grid.ClickAt(down);
                Assert.Equal(1, cell.Value);

                // A new cell made with 150 is expected to hold 100, the upper limit it has by
                // default.
                grid.Rows[1].Cells[0] = new GridNumericUpDownCell(150);
                Assert.Equal(100, grid[1, 0].GetValue());
            }
        }

        [Fact]
        public void NumericUpDownCellRepeatsFasterWhileHeld()
        {
            using (TestGrid grid = new TestGrid(new GridNumericUpDownColumn("A", 80)))
            {
                GridNumericUpDownCell cell = (GridNumericUpDownCell)grid[0, 0];
                Point up = new Point(cell.Bounds.Right - 8, cell.Bounds.Top + 3);
                List<DateTime> changes = new List<DateTime>();
                cell.ValueChanged += delegate { changes.Add(DateTime.Now); };
                grid.MoveTo(up);

                // The time is taken before the press so the delay before the first repeat can be
                // measured from it.
                DateTime pressed = DateTime.Now;
                grid.Press(up);
                Wait(1500);
                grid.Release(up);
                int released = cell.Value;
                Wait(300);

                // Holding the arrow for 1.5 s must give at least 6 steps. The second change must
                // come more than 500 ms after the press. The gap between changes 2 and 3 must be
                // longer than the gap between changes 5 and 6, showing the repeats speed up.
                Assert.True(changes.Count >= 6, changes.Count + " changes in 1.5 s");
                Assert.True(changes[1] - pressed > TimeSpan.FromMilliseconds(500), "first repeat after " + (changes[1] - pressed));
                Assert.True(changes[2] - changes[1] > changes[5] - changes[4], "repeats do not speed up");
                // Starting from 0 with a step of 1, the value equals the number of changes. The
                // 300 ms wait after release checks that no further step happens once the button is
                // let go.
                Assert.Equal(changes.Count, released);
                Assert.Equal(released, cell.Value);
            }
        }

        [Fact]
        public void TrackBarCellPagesTowardsAPress()
        {
            using (TestGrid grid = new TestGrid(new GridTrackBarColumn("A", 200)))
            {
                GridTrackBarCell cell = (GridTrackBarCell)grid[0, 0];
                int changes = 0;
                cell.ValueChanged += delegate { changes++; };
                Point right = new Point(150, TestGrid.Centre(cell.Bounds).Y);

                grid.ClickAt(right);
                // A press right of the thumb pages by 6 towards it: 0 to 6, then 12. A press at
                // x=2 pages back to 6. That makes 3 changes.
                Assert.Equal(6, cell.Value);
                grid.ClickAt(right);
                Assert.Equal(12, cell.Value);
                grid.ClickAt(new Point(2, right.Y));
                Assert.Equal(6, cell.Value);
                Assert.Equal(3, changes);
            }
        }

        [Fact]
        public void TrackBarCellFollowsADragAndCommitsOnRelease()
        {
            using (TestGrid grid = new TestGrid(new GridTrackBarColumn("A", 200)))
            {
                GridTrackBarCell cell = (GridTrackBarCell)grid[0, 0];
                cell.TrackingTooltip = true;
                string changing = "";
                int changed = 0;
                cell.ValueChanging += delegate(object sender, ValueChangingArgs e) { changing += e.Value + " "; };
                cell.ValueChanged += delegate { changed = cell.Value; };
                int y = TestGrid.Centre(cell.Bounds).Y;

                // The drag starts at x=3 and moves to 50, then to 50 again, then to 100. The tests
                // expect ValueChanging to report 25 and then 50, and a repeated position raises no
                // event. The value itself stays 0 until the release commits 50.
                grid.MoveTo(new Point(3, y));
                grid.Press(new Point(3, y));
                grid.MoveTo(new Point(50, y), MouseButtons.Left);
                grid.MoveTo(new Point(50, y), MouseButtons.Left);
                grid.MoveTo(new Point(100, y), MouseButtons.Left);
                Assert.Equal(0, cell.Value);
                grid.Release(new Point(100, y));

                Assert.Equal("25 50 ", changing);
                Assert.Equal(50, cell.Value);
                Assert.Equal(50, changed);
            }
        }

        /// <summary>
        /// The loop calls Application.DoEvents until the time is up. This lets timers and window
        /// messages run on this thread, which Thread.Sleep would block.
        /// </summary>
        private static void Wait(int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
            }
        }

        private static string Pixels(Bitmap picture, Rectangle part)
        {
            string pixels = "";
            for (int x = part.Left; x < part.Right; x++)
            {
                for (int y = part.Top; y < part.Bottom; y++)
                {
                    // The ARGB values are written in hex one after another with no separators, top
                    // to bottom within each column. The string is only compared whole for
                    // equality.
                    pixels += picture.GetPixel(x, y).ToArgb().ToString("x");
                }
            }
            return pixels;
        }
    }
}
