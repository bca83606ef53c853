using System;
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
                Point enabled = new Point(70, grid[0, 0].Bounds.Y + 5);
                Point disabled = new Point(150, enabled.Y);

                Bitmap picture = grid.Picture();
                Assert.Equal(SystemColors.Window.ToArgb(), picture.GetPixel(enabled.X, enabled.Y).ToArgb());
                Assert.NotEqual(SystemColors.Window.ToArgb(), picture.GetPixel(disabled.X, disabled.Y).ToArgb());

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
                Rectangle face = new Rectangle(2, button.Bounds.Y + 2, 70, button.Bounds.Height - 4);

                grid.MoveTo(centre);
                Bitmap raised = grid.Picture().Clone(face, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                grid.Press(centre);
                Bitmap pressed = grid.Picture().Clone(face, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                grid.Release(centre);
                Assert.Equal(1, clicks);
                Assert.NotEqual(Pixels(raised), Pixels(pressed));

                grid.Key(Keys.Space);
                Assert.Equal(2, clicks);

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
            using (TestGrid grid = new TestGrid(new GridEditWithSelectionColumn("A", 100)))
            {
                GridEditWithSelectionCell cell = (GridEditWithSelectionCell)grid[0, 0];
                int clicks = 0;
                cell.Click += delegate { clicks++; };
                Point text = new Point(20, TestGrid.Centre(cell.Bounds).Y);

                grid.ClickAt(text);
                Assert.Equal(0, clicks);
                grid.ClickAt(new Point(cell.Bounds.Right - 10, text.Y));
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
                Point up = new Point(cell.Bounds.Right - 8, cell.Bounds.Top + 3);
                Point down = new Point(up.X, cell.Bounds.Bottom - 3);

                grid.ClickAt(up);
                grid.ClickAt(up);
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
            }
        }

        [Fact]
        public void NumericUpDownCellRepeatsFasterWhileHeld()
        {
            using (TestGrid grid = new TestGrid(new GridNumericUpDownColumn("A", 80)))
            {
                GridNumericUpDownCell cell = (GridNumericUpDownCell)grid[0, 0];
                Point up = new Point(cell.Bounds.Right - 8, cell.Bounds.Top + 3);
                grid.MoveTo(up);
                grid.Press(up);

                int atFirstTick = ValueAfter(cell, 700);
                int atLastTick = ValueAfter(cell, 500);
                grid.Release(up);

                Assert.Equal(2, atFirstTick);
                Assert.True(atLastTick >= atFirstTick + 3, "value " + atLastTick + " after 1.2 s");
                Assert.Equal(atLastTick, ValueAfter(cell, 300));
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

        private static int ValueAfter(GridNumericUpDownCell cell, int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
            }
            return cell.Value;
        }

        private static string Pixels(Bitmap picture)
        {
            string pixels = "";
            for (int x = 0; x < picture.Width; x++)
            {
                for (int y = 0; y < picture.Height; y++)
                {
                    pixels += picture.GetPixel(x, y).ToArgb().ToString("x");
                }
            }
            return pixels;
        }
    }
}
