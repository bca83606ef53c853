/*
 * Tests the drop-down list of combo box cells by pressing the cell's button through the test grid,
 * finding the popup control on the form, and driving its list box through reflected key and mouse
 * handlers. Each test fills a cell with three items with "green" selected and opens the popup with
 * Open. It then checks where the popup sits, what choosing or cancelling does to the cell text and
 * the change count, and which grid or form events close it.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Vector.CANalyzer.ExtendedSandGrid;
using Xunit;

namespace GridTests
{
    public class ComboBoxTests
    {
        [Fact]
        public void ListOpensBelowAndSetsTheChosenItem()
        {
            using (TestGrid grid = new TestGrid(new GridExtendedColumn("A", 80), new GridComboBoxColumn("B", 100)))
            {
                // The cell is in row 0, column 1, so its bounds start after the 80-pixel first
                // column and the popup position check below does not rest on X being zero.
                GridComboBoxCell cell = Fill((GridComboBoxCell)grid[0, 1]);
                int changes = 0;
                cell.SelectedValueChanged += delegate { changes++; };

                Control popup = Open(grid, cell);
                ListBox list = popup.Controls.OfType<ListBox>().Single();
                Assert.Equal(new[] { "red", "green", "blue" }, list.Items.Cast<string>());
                Assert.Equal("green", list.SelectedItem);
                // The list opens two pixels right of the cell's left edge and flush under its
                // bottom edge.
                Assert.Equal(new Point(cell.Bounds.X + 2, cell.Bounds.Bottom), popup.Location);

                list.SelectedIndex = 2;
                // Enter on the list commits the selection, disposes the popup and raises
                // SelectedValueChanged exactly once.
                Raise(list, "OnKeyUp", new KeyEventArgs(Keys.Enter));
                Assert.True(popup.IsDisposed);
                Assert.Equal("blue", cell.Text);
                Assert.Equal(1, changes);

                popup = Open(grid, cell);
                list = popup.Controls.OfType<ListBox>().Single();
                list.SelectedIndex = 0;
                // Escape closes the list without committing, so "red" never reaches the cell and
                // the count rises only for the later click.
                Raise(list, "OnKeyUp", new KeyEventArgs(Keys.Escape));
                Assert.True(popup.IsDisposed);
                popup = Open(grid, cell);
                list = popup.Controls.OfType<ListBox>().Single();
                list.SelectedIndex = 1;
                // A left click on the list commits the selected item just as Enter does, moving
                // the text from "blue" to "green".
                Raise(list, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                Assert.Equal("green", cell.Text);
                Assert.Equal(2, changes);

                // Reads the grid's non-public GridScrolling event field; null means no handler
                // stays attached once every popup has been closed.
                Assert.Null(typeof(ExtendedSandGrid).GetField("GridScrolling", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(grid));
            }
        }

        [Fact]
        public void ListOpensAboveWhereThereIsNoRoomBelow()
        {
            // Fourteen rows in a 300-pixel form put row 12 near the bottom, where the list has no
            // room below the cell.
            using (TestGrid grid = new TestGrid(14, new GridComboBoxColumn("A", 100)))
            {
                GridComboBoxCell cell = Fill((GridComboBoxCell)grid[12, 0]);

                Control popup = Open(grid, cell);

                // The popup may overlap the cell's top edge by at most two pixels.
                Assert.True(popup.Bottom <= cell.Bounds.Top + 2, "popup at " + popup.Bounds + " for the cell at " + cell.Bounds);
                // The popup placed above is still at least 14 pixels high.
                Assert.True(popup.Height >= 14);
            }
        }

        [Fact]
        public void ListClosesOnLostFocusResizeAndScrolling()
        {
            // Thirty rows make the grid overflow vertically, so the vertical scroll bar exists for
            // the last step.
            using (TestGrid grid = new TestGrid(30, new GridComboBoxColumn("A", 100)))
            {
                GridComboBoxCell cell = Fill((GridComboBoxCell)grid[0, 0]);

                Control popup = Open(grid, cell);
                Assert.True(popup.Visible);
                grid.Focus();
                Assert.False(popup.Visible);

                popup = Open(grid, cell);
                // The grid fills the form, so widening the form resizes the grid, and that must
                // close the list.
                grid.Form.Width += 20;
                Assert.False(popup.Visible);

                popup = Open(grid, cell);
                VScrollBar scrollBar = grid.Controls.OfType<VScrollBar>().Single();
                // Pressing and releasing three pixels above the bar's bottom hits its down arrow
                // and scrolls the grid.
                Raise(scrollBar, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, scrollBar.Height - 3, 0));
                Raise(scrollBar, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 5, scrollBar.Height - 3, 0));
                Assert.False(popup.Visible);
            }
        }

        private static GridComboBoxCell Fill(GridComboBoxCell cell)
        {
            cell.Items.AddRange(new[] { "red", "green", "blue" });
            cell.Text = "green";
            return cell;
        }

        /// <summary>
        /// Moves onto the cell's drop-down button and presses it; where the list is open and
        /// hidden, the first press closes it.
        /// </summary>
        private static Control Open(TestGrid grid, GridComboBoxCell cell)
        {
            // Eight pixels in from the right edge, at the cell's vertical centre, lands on the
            // drop-down button.
            Point button = new Point(cell.Bounds.Right - 8, TestGrid.Centre(cell.Bounds).Y);
            grid.MoveTo(button);
            // At most two presses are tried, and if neither shows a popup the method throws.
            for (int i = 0; i < 2; i++)
            {
                grid.Press(button);
                grid.Release(button);
                // The popup is added to the form, not to the grid, and is matched by type name;
                // SingleOrDefault throws if two are present.
                Control popup = grid.Form.Controls.Cast<Control>().SingleOrDefault(control => control.GetType().Name == "GridControlPopup");
                if (popup != null)
                {
                    // Pumping lets the popup process its pending messages before the test reads
                    // its position and list.
                    TestGrid.Pump();
                    return popup;
                }
            }
            throw new InvalidOperationException("no list opened");
        }

        private static void Raise(Control control, string method, EventArgs e)
        {
            // OnKeyUp, OnMouseClick and the like are protected on Control, so they are found with
            // non-public instance binding and invoked with the single EventArgs argument.
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });
        }
    }
}
