/*
 * Exercises in-place editing in the extended grid: which mouse gestures and cell settings open an
 * editor, how typed columns convert entered text, how bad text is reported and rejected, and which
 * editor control each kind of cell or column supplies. Tests open editors through the test grid's
 * double-click and press helpers and find the editor as the child of the grid's hosting panel.
 * They commit or cancel it with Enter or Escape sent to its key-down handler. MessageBoxesClosed
 * counts the error boxes raised during an edit by closing them from a timer.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Divelements.SandGrid;
using Divelements.SandGrid.Specialized;
using Vector.CANalyzer.ExtendedSandGrid;
using Xunit;

namespace GridTests
{
    public class EditingTests
    {
        [Fact]
        public void EditorOpensOnDoubleClickOrOnPressInSingleClickMode()
        {
            using (TestGrid grid = new TestGrid(new GridExtendedColumn("A", 80)))
            {
                grid[0, 0].Text = "old";
                Point cell = TestGrid.Centre(grid[0, 0].Bounds);

                // In the default mouse mode a plain click selects the cell but opens no editor.
                grid.ClickAt(cell);
                Assert.False(grid.EditorActive);
                grid.DoubleClickAt(cell);
                Assert.True(grid.EditorActive);
                Assert.Equal("old", grid.Editor.Text);
                grid.Editor.Text = "new";
                // Escape discards the typed "new" and removes the editor host, so Editor reads
                // null and the cell keeps "old".
                grid.EditorKey(Keys.Escape);
                Assert.False(grid.EditorActive);
                Assert.Null(grid.Editor);
                Assert.Equal("old", grid[0, 0].Text);

                // In single-click mode a bare press, with no release, is enough to open the
                // editor.
                grid.ExtendedMouseEditMode = ExtendedMouseEditMode.SingleClick;
                grid.Press(cell);
                Assert.True(grid.EditorActive);
            }
        }

        [Fact]
        public void CellThatMayNotBeEditedOpensNoEditorButItsNeighbourDoes()
        {
            using (TestGrid grid = new TestGrid(new GridExtendedColumn("A", 80), new GridExtendedIntegerColumn("B", 80), new GridExtendedColumn("C", 80)))
            {
                ((IExtendedGridCell)grid[0, 0]).AllowEditing = false;
                ((IExtendedGridCell)grid[0, 1]).Enabled = false;

                // The cell with AllowEditing false and the disabled cell both ignore a
                // double-click, while the untouched cell in column C of the same row opens its
                // editor, so the refusal is per cell.
                grid.DoubleClickAt(TestGrid.Centre(grid[0, 0].Bounds));
                Assert.False(grid.EditorActive);
                grid.DoubleClickAt(TestGrid.Centre(grid[0, 1].Bounds));
                Assert.False(grid.EditorActive);
                grid.DoubleClickAt(TestGrid.Centre(grid[0, 2].Bounds));
                Assert.True(grid.EditorActive);
            }
        }

        [Fact]
        public void TypedColumnsStoreWhatIsEnteredAsTheirType()
        {
            GridExtendedBooleanColumn boolean = new GridExtendedBooleanColumn("Boolean", 60);
            // The boolean column is made editable before the grid is built; the other typed
            // columns are used as constructed.
            boolean.AllowEditing = true;
            using (TestGrid grid = new TestGrid(new GridExtendedIntegerColumn("Integer", 60), new GridExtendedDecimalColumn("Decimal", 60),
                new GridExtendedDoubleColumn("Double", 60), boolean, new GridExtendedDateTimeColumn("Date", 90)))
            {
                grid.Edit(grid[0, 0], "42");
                // Decimal and double texts are formatted with the current culture, so the column
                // parses them with the same decimal separator whatever the machine's settings.
                grid.Edit(grid[0, 1], 2.5m.ToString());
                grid.Edit(grid[0, 2], 0.25.ToString());
                grid.Edit(grid[0, 3], "True");

                // GetValue must return boxed values of the column's type: 42 as an int, 2.5m as a
                // decimal, 0.25 as a double and true as a bool; a stored string would fail these
                // asserts.
                Assert.Equal(42, grid[0, 0].GetValue());
                Assert.Equal(2.5m, grid[0, 1].GetValue());
                Assert.Equal(0.25, grid[0, 2].GetValue());
                Assert.Equal(true, grid[0, 3].GetValue());

                DateTime date = new DateTime(2026, 1, 2);
                grid.DoubleClickAt(TestGrid.Centre(grid[0, 4].Bounds));
                ((GridDateTimeEditor)grid.Editor).Value = date;
                grid.EditorKey(Keys.Enter);
                // The date column stores the short date string, not the DateTime itself.
                Assert.Equal(date.ToShortDateString(), grid[0, 4].GetValue());
            }
        }

        [Fact]
        public void BooleanTextThatDoesNotParseIsShownAndKeepsTheValue()
        {
            GridExtendedBooleanColumn boolean = new GridExtendedBooleanColumn("Boolean", 60);
            boolean.AllowEditing = true;
            using (TestGrid grid = new TestGrid(boolean))
            {
                // Unparsable "maybe" shows exactly one message box, and the cell keeps its
                // previous value, false.
                Assert.Equal(1, MessageBoxesClosed(() => grid.Edit(grid[0, 0], "maybe")));
                Assert.Equal(false, grid[0, 0].GetValue());
            }
        }

        [Fact]
        public void NumericUpDownTextThatIsNoNumberIsShownAndKeepsTheValue()
        {
            using (TestGrid grid = new TestGrid(new GridNumericUpDownColumn("A", 80)))
            {
                GridNumericUpDownCell cell = (GridNumericUpDownCell)grid[0, 0];
                grid.Edit(cell, "7");
                Assert.Equal(7, cell.Value);

                // "seven" shows exactly one message box, and both the numeric Value and the
                // displayed Text stay at 7.
                Assert.Equal(1, MessageBoxesClosed(() => grid.Edit(cell, "seven")));
                Assert.Equal(7, cell.Value);
                Assert.Equal("7", cell.Text);
            }
        }

        [Fact]
        public void ImageColumnsShowTheImageCentredAndAreReadOnly()
        {
            using (TestGrid grid = new TestGrid(new GridExtendedImageColumn("Image", 60), new GridExtendedConditionalImageColumn("Shown", 50), new GridExtendedForeignKeyColumn("Key", 70)))
            {
                // The solid red 8 by 8 bitmap is smaller than the 60-pixel cell, so the pixels
                // around it show whether it was centred.
                Bitmap image = new Bitmap(8, 8);
                using (Graphics graphics = Graphics.FromImage(image))
                {
                    graphics.Clear(Color.Red);
                }
                grid[0, 0].Image = image;
                Point centre = TestGrid.Centre(grid[0, 0].Bounds);

                Bitmap picture = grid.Picture();
                // A centred 8-pixel image covers the cell's centre pixel, while six pixels to the
                // left lies outside its four-pixel half width.
                Assert.Equal(Color.Red.ToArgb(), picture.GetPixel(centre.X, centre.Y).ToArgb());
                Assert.NotEqual(Color.Red.ToArgb(), picture.GetPixel(centre.X - 6, centre.Y).ToArgb());
                // The first column's 60-pixel width puts column 1 at x 60, with its own 50-pixel
                // width on the same row.
                Assert.Equal(new Rectangle(60, grid[0, 0].Bounds.Y, 50, grid[0, 0].Bounds.Height), grid[0, 1].Bounds);

                for (int column = 0; column < 3; column++)
                {
                    Assert.IsAssignableFrom<IExtendedGridCell>(grid[0, column]);
                    grid.DoubleClickAt(TestGrid.Centre(grid[0, column].Bounds));
                    // Only column 2, the foreign key column, opens an editor; both image columns
                    // stay read-only.
                    Assert.Equal(column == 2, grid.EditorActive);
                }
            }
        }

        [Fact]
        public void ComboBoxCellOpensTheTextEditorOnlyWithoutDropDownList()
        {
            using (TestGrid grid = new TestGrid(new GridComboBoxColumn("A", 100)))
            {
                GridComboBoxCell cell = (GridComboBoxCell)grid[0, 0];
                // x 20 is on the cell's text, well left of the drop-down button at the right edge
                // of the 100-pixel column.
                Point text = new Point(20, TestGrid.Centre(cell.Bounds).Y);

                grid.DoubleClickAt(text);
                // With DropDownList at its starting value, a double-click on the text opens no
                // editor and the value comes only from the list.
                Assert.False(grid.EditorActive);
                cell.DropDownList = false;
                grid.DoubleClickAt(text);
                Assert.True(grid.EditorActive);
            }
        }

        [Fact]
        public void AutoCompleteEditorSuggestsTheColumnsStringsAndStoresTheText()
        {
            GridAutoCompleteColumn column = new GridAutoCompleteColumn("A", 100);
            column.AutoCompleteStrings.AddRange(new[] { "alpha", "gamma" });
            using (TestGrid grid = new TestGrid(column))
            {
                Font font = new Font(FontFamily.GenericSansSerif, 12);
                grid[0, 0].Font = font;
                grid[0, 0].Text = "alpha";

                grid.DoubleClickAt(TestGrid.Centre(grid[0, 0].Bounds));
                TextBox editor = (TextBox)grid.Editor;
                Assert.Equal("GridAutoCompleteTextBoxEditor", editor.GetType().Name);
                // The editor uses the column's own collection instance, so strings later added to
                // the column reach the editor too.
                Assert.Same(column.AutoCompleteStrings, editor.AutoCompleteCustomSource);
                Assert.Equal(AutoCompleteMode.SuggestAppend, editor.AutoCompleteMode);
                Assert.Equal(font, editor.Font);
                // Loading the cell's text into the editor does not mark it dirty; only changing
                // the text does.
                Assert.False(grid.EditorDirty);

                editor.Text = "gamma";
                Assert.True(grid.EditorDirty);
                grid.EditorKey(Keys.Enter);
                Assert.Equal("gamma", grid[0, 0].Text);
            }
        }

        [Fact]
        public void SelectableEditorCellIsEditedWithItsOwnEditorAndItsNeighboursWithTheColumns()
        {
            using (TestGrid grid = new TestGrid(new GridExtendedColumn("A", 100), new GridExtendedColumn("B", 100)))
            {
                // Row 1, column 0 gets a cell that names its own editor type, replacing the
                // column's default cell.
                grid.Rows[1].Cells[0] = new GridSelectableEditorCell(DateTime.Today.ToShortDateString(), typeof(GridDateTimeEditor));

                grid.DoubleClickAt(TestGrid.Centre(grid[1, 0].Bounds));
                Assert.IsType<GridDateTimeEditor>(grid.Editor);
                grid.EditorKey(Keys.Escape);
                // The other cell in the same row, and the same column's cell in row 0, still get
                // the column's text box editor.
                grid.DoubleClickAt(TestGrid.Centre(grid[1, 1].Bounds));
                Assert.IsAssignableFrom<TextBox>(grid.Editor);
                grid.EditorKey(Keys.Escape);
                grid.DoubleClickAt(TestGrid.Centre(grid[0, 0].Bounds));
                Assert.IsAssignableFrom<TextBox>(grid.Editor);
            }
        }

        /// <summary>
        /// Runs the action, closing each message box it shows, and counts them.
        /// </summary>
        private static int MessageBoxesClosed(Action action)
        {
            int closed = 0;
            // A Windows Forms timer ticks on the UI thread's message loop, and a modal message box
            // runs a loop of its own, so the ticks fire while the action is blocked inside the
            // box.
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    // ToList copies the modal forms first, because closing one changes
                    // Application.OpenForms during the loop.
                    foreach (Form box in Application.OpenForms.Cast<Form>().Where(form => form.Modal).ToList())
                    {
                        box.Close();
                        closed++;
                    }
                };
                timer.Start();
                // An action that shows no box and pumps no messages lets no tick run, so the count
                // stays zero; leaving the using block disposes the timer, which stops it.
                action();
            }
            return closed;
        }
    }
}
