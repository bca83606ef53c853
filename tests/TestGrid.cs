/*
 * Hosts an extended grid on a real shown form and drives it for the tests by calling its protected
 * mouse and key handlers, with points turned from grid coordinates into control coordinates. It
 * also finds the active in-place editor, captures the grid as a bitmap, counts dark pixels in it,
 * and disposes the form along with the grid.
 */
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Divelements.SandGrid;
using Vector.CANalyzer.ExtendedSandGrid;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GridTests
{
    /// <summary>
    /// An ExtendedSandGrid filling a shown form, with rows for the given columns. Points are grid
    /// coordinates; the test raises the grid's mouse and key input as the window would.
    /// </summary>
    internal class TestGrid : ExtendedSandGrid
    {
        public readonly Form Form = new Form();

        /// <summary>
        /// Without a row count the grid gets three rows.
        /// </summary>
        public TestGrid(params GridColumn[] columns)
            : this(3, columns)
        {
        }

        public TestGrid(int rows, params GridColumn[] columns)
        {
            foreach (GridColumn column in columns)
            {
                Columns.Add(column);
            }
            for (int i = 0; i < rows; i++)
            {
                Rows.Add(new GridRow());
            }
            // Docking fills the form's 500 by 300 client area; showing the form and pumping gives
            // the grid a handle and real cell bounds before any test reads them.
            Dock = DockStyle.Fill;
            Form.StartPosition = FormStartPosition.Manual;
            Form.Location = new Point(0, 0);
            Form.ClientSize = new Size(500, 300);
            Form.Controls.Add(this);
            Form.Show();
            Pump();
        }

        public GridCell this[int row, int column]
        {
            get { return Rows[row].Cells[column]; }
        }

        public static void Pump()
        {
            // Several passes give messages posted while earlier ones were handled a chance to run.
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
            }
        }

        public static Point Centre(Rectangle bounds)
        {
            return new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2);
        }

        private MouseEventArgs Args(Point point, MouseButtons button, int clicks)
        {
            // PointToGrid(Point.Empty) is the grid coordinate of the control's top-left, so
            // subtracting it maps grid to control coordinates; an offset of (0, 40) turns grid
            // (10, 60) into control (10, 20).
            Point offset = PointToGrid(Point.Empty);
            return new MouseEventArgs(button, clicks, point.X - offset.X, point.Y - offset.Y, 0);
        }

        /// <summary>
        /// A move with the pointer on the point, as the cells that read Cursor.Position expect.
        /// </summary>
        public void MoveTo(Point point, MouseButtons button = MouseButtons.None)
        {
            Point offset = PointToGrid(Point.Empty);
            // The real cursor is moved to the matching screen point, which changes global state
            // shared by every test.
            Cursor.Position = PointToScreen(new Point(point.X - offset.X, point.Y - offset.Y));
            OnMouseMove(Args(point, button, 0));
        }

        public void Press(Point point, MouseButtons button = MouseButtons.Left)
        {
            OnMouseDown(Args(point, button, 1));
        }

        public void Release(Point point, MouseButtons button = MouseButtons.Left)
        {
            OnMouseUp(Args(point, button, 1));
        }

        public void ClickAt(Point point)
        {
            MoveTo(point);
            Press(point);
            Release(point);
        }

        public void DoubleClickAt(Point point)
        {
            ClickAt(point);
            // A full click comes first, so the grid sees a press and a release before the
            // double-click event with a click count of 2.
            OnMouseDoubleClick(Args(point, MouseButtons.Left, 2));
        }

        /// <summary>
        /// The editor shown over a cell, or null.
        /// </summary>
        public Control Editor
        {
            // Editors are hosted as the first child of a Panel on the grid; SingleOrDefault throws
            // if two panels are present.
            get { return Controls.OfType<Panel>().Select(host => host.Controls[0]).SingleOrDefault(); }
        }

        public void EditorKey(Keys key)
        {
            // OnKeyDown is protected, so it is invoked by reflection on whatever Editor returns at
            // that moment.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Editor, new object[] { new KeyEventArgs(key) });
        }

        /// <summary>
        /// Opens the cell's editor with a double-click, types the text and presses Enter.
        /// </summary>
        public void Edit(GridCell cell, string text)
        {
            DoubleClickAt(Centre(cell.Bounds));
            Editor.Text = text;
            EditorKey(Keys.Enter);
        }

        public void Key(Keys key)
        {
            // A key is delivered as a preview key-down followed by a key-up, with no key-down in
            // between.
            OnPreviewKeyDown(new PreviewKeyDownEventArgs(key));
            OnKeyUp(new KeyEventArgs(key));
        }

        /// <summary>
        /// The number of dark (text) pixels in a part of a picture.
        /// </summary>
        public static int Ink(Bitmap picture, Rectangle part)
        {
            int count = 0;
            for (int x = part.Left; x < part.Right; x++)
            {
                for (int y = part.Top; y < part.Bottom; y++)
                {
                    // A pixel with brightness below 0.4 counts as ink; Right and Bottom are
                    // exclusive, and the part must lie inside the picture.
                    count += picture.GetPixel(x, y).GetBrightness() < 0.4f ? 1 : 0;
                }
            }
            return count;
        }

        public Bitmap Picture()
        {
            // Refresh repaints at once, so the capture shows the grid's current state.
            Refresh();
            Bitmap bitmap = new Bitmap(Width, Height);
            DrawToBitmap(bitmap, new Rectangle(Point.Empty, Size));
            return bitmap;
        }

        protected override void Dispose(bool disposing)
        {
            // The form is disposed only on an explicit Dispose, not from the finalizer, and only
            // after the grid itself.
            Form form = Form;
            base.Dispose(disposing);
            if (disposing)
            {
                form.Dispose();
            }
        }
    }
}
