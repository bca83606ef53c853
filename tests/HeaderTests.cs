/*
 * Checks how the extended grid draws its headers and passes header mouse input on: the renderer it
 * insists on, the extra band row with band names centred over their columns, spanning headers, and
 * column mouse events. Drawing tests capture the grid with TestGrid.Picture. They then count dark
 * pixels with TestGrid.Ink in header regions worked out from the column widths.
 */
using System.Drawing;
using System.Windows.Forms;
using Divelements.SandGrid;
using Divelements.SandGrid.Rendering;
using Vector.CANalyzer.ExtendedSandGrid;
using Xunit;

namespace GridTests
{
    public class HeaderTests
    {
        [Fact]
        public void GridKeepsAnExtendedRendererWhateverIsSet()
        {
            using (TestGrid grid = new TestGrid(new GridExtendedColumn("A", 80)))
            {
                Assert.IsType<GridExtendedRenderer>(grid.Renderer);
                // Setting null or a renderer of another type leaves a new extended renderer in
                // place, while an extended renderer given by the caller is kept as it is.
                grid.Renderer = null;
                Assert.IsType<GridExtendedRenderer>(grid.Renderer);
                grid.Renderer = new WindowsXPRenderer();
                Assert.IsType<GridExtendedRenderer>(grid.Renderer);
                GridExtendedRenderer own = new GridExtendedRenderer();
                grid.Renderer = own;
                Assert.Same(own, grid.Renderer);
            }
        }

        [Fact]
        public void BandNameStandsCentredAboveTheCaptionsOfItsColumns()
        {
            GridExtendedColumn first = new GridExtendedColumn("A", 80);
            using (TestGrid grid = new TestGrid(first, new GridExtendedIntegerColumn("B", 80), new GridExtendedColumn("C", 80)))
            {
                // The first row's top equals the header height, so this is the height of the
                // header without bands.
                int plainHeight = grid[0, 0].Bounds.Y;
                grid.EnableBands = true;
                // The band covers two columns from A, so it spans x 0 to 160 and its name is
                // centred near x 80.
                grid.GridBands.Add(new GridBand { Name = "Band", StartColumn = first, Witdh = 2 });
                Bitmap picture = grid.Picture();
                int height = grid[0, 0].Bounds.Y;
                int half = height / 2;

                // Bands add a second header row of the same height plus one pixel; a 20-pixel
                // header becomes 41.
                Assert.Equal(plainHeight * 2 + 1, height);
                // In the top half there is ink near x 80 but none over the left of A or the right
                // half of B, so the band name is centred.
                Assert.NotEqual(0, TestGrid.Ink(picture, new Rectangle(70, 0, 20, half)));
                Assert.Equal(0, TestGrid.Ink(picture, new Rectangle(0, 0, 60, half)));
                Assert.Equal(0, TestGrid.Ink(picture, new Rectangle(100, 0, 60, half)));
                // The lower half still shows the captions of A, centred at x 40, and B, centred at
                // x 120.
                Assert.NotEqual(0, TestGrid.Ink(picture, new Rectangle(30, half, 20, height - half)));
                Assert.NotEqual(0, TestGrid.Ink(picture, new Rectangle(110, half, 20, height - half)));
            }
        }

        [Fact]
        public void SpanningHeaderCoversTheNextColumnsWhichDrawNoHeader()
        {
            GridExtendedColumn spanning = new GridExtendedColumn("A", 40);
            // Header A spans three columns, 40 + 100 + 100 = 240 pixels, which centres its caption
            // at x 120.
            spanning.SpanningWidth = 3;
            using (TestGrid grid = new TestGrid(spanning, new GridExtendedColumn("Bee", 100), new GridExtendedColumn("Cee", 100), new GridExtendedColumn("D", 80)))
            {
                grid.EnableBands = true;
                grid.EnableSpanningHeader = true;
                Bitmap picture = grid.Picture();
                int middle = grid[0, 0].Bounds.Y / 2;

                // Ink at x 114 to 126 is the centred caption; there is none where Bee's caption
                // (centre 90) or Cee's (centre 190) would stand, so those columns draw no header.
                Assert.NotEqual(0, TestGrid.Ink(picture, new Rectangle(114, 0, 12, 2 * middle)));
                Assert.Equal(0, TestGrid.Ink(picture, new Rectangle(75, 0, 30, 2 * middle)));
                Assert.Equal(0, TestGrid.Ink(picture, new Rectangle(175, 0, 30, 2 * middle)));
                // Matching colours at x 20 and x 139 show one header background across the span,
                // while x 239, the span's last pixel, differs.
                Assert.Equal(picture.GetPixel(20, middle), picture.GetPixel(139, middle));
                Assert.NotEqual(picture.GetPixel(20, middle), picture.GetPixel(239, middle));
            }
        }

        [Fact]
        public void PressAndReleaseOnHeaderRaiseTheColumnsMouseEvents()
        {
            GridExtendedColumn column = new GridExtendedColumn("B", 80);
            using (TestGrid grid = new TestGrid(new GridExtendedColumn("A", 80), column))
            {
                string raised = "";
                // The sender must be the column itself; any other sender is written into the text
                // and fails the assert.
                column.MouseDown += delegate(object sender, MouseEventArgs e) { raised += sender == column ? "down " : "wrong sender "; };
                column.MouseUp += delegate(object sender, MouseEventArgs e) { raised += sender == column ? "up" : "wrong sender"; };

                // Point (120, 5) is in the header strip of column B, which covers x 80 to 160.
                grid.ClickAt(new Point(120, 5));

                Assert.Equal("down up", raised);
            }
        }

        [Fact]
        public void HeaderKeepsItsHeightInAPlainGrid()
        {
            // Neither grid is put on a form; their row bounds are read directly.
            using (SandGrid plain = new SandGrid())
            using (ExtendedSandGrid extended = new ExtendedSandGrid())
            {
                plain.Columns.Add(new GridExtendedColumn("A", 80));
                plain.Rows.Add(new GridRow());
                extended.Columns.Add(new GridExtendedColumn("A", 80));
                extended.Rows.Add(new GridRow());
                extended.EnableBands = true;

                // The extended column in a plain grid keeps the plain header height, while the
                // extended grid with bands doubles it and adds one pixel.
                Assert.Equal(plain.Rows[0].Cells[0].Bounds.Y * 2 + 1, extended.Rows[0].Cells[0].Bounds.Y);
            }
        }
    }
}
