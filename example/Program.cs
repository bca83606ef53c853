using System;
using System.Drawing;
using System.Windows.Forms;
using Divelements.SandGrid;
using Divelements.SandGrid.Specialized;
using Vector.CANalyzer.ExtendedSandGrid;

namespace Example
{
    /// <summary>
    /// Shows an ExtendedSandGrid with a column of each kind, band and spanning headers, and writes
    /// a line for each event that the library raises. Start it with "single" for single-click
    /// editing.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            ExtendedSandGrid grid = new ExtendedSandGrid();
            grid.Dock = DockStyle.Fill;
            grid.EnableBands = true;
            grid.EnableSpanningHeader = true;
            if (args.Length > 0 && args[0] == "single")
            {
                grid.ExtendedMouseEditMode = ExtendedMouseEditMode.SingleClick;
            }

            GridExtendedColumn text = new GridExtendedColumn("Text", 100);
            GridExtendedBooleanColumn boolean = new GridExtendedBooleanColumn("Boolean", 70);
            boolean.AllowEditing = true;
            GridCheckBoxColumn check = new GridCheckBoxColumn("Check", 60);
            GridAutoCompleteColumn autoComplete = new GridAutoCompleteColumn("Auto-complete", 100);
            autoComplete.AutoCompleteStrings.AddRange(new string[] { "alpha", "beta", "gamma", "gamut" });
            GridExtendedConditionalImageColumn conditionalImage = new GridExtendedConditionalImageColumn("Images", 60);
            conditionalImage.SpanningWidth = 2;
            GridColumn[] columns =
            {
                text, new GridExtendedIntegerColumn("Integer", 70), new GridExtendedDecimalColumn("Decimal", 70),
                new GridExtendedDoubleColumn("Double", 70), new GridExtendedDateTimeColumn("Date", 90), boolean,
                check, new GridComboBoxColumn("Combo", 90), autoComplete, new GridEditWithSelectionColumn("Selection", 90),
                new GridButtonColumn("Button", 70), new GridNumericUpDownColumn("Spin", 70), new GridTrackBarColumn("Track", 120),
                new GridExtendedImageColumn("Image", 50), conditionalImage, new GridExtendedForeignKeyColumn("Key", 60),
            };
            foreach (GridColumn column in columns)
            {
                grid.Columns.Add(column);
            }
            grid.GridBands.Add(new GridBand { Name = "Values", StartColumn = text, Witdh = 6 });
            grid.GridBands.Add(new GridBand { Name = "Controls", StartColumn = check, Witdh = 10 });
            text.MouseDown += delegate(object sender, MouseEventArgs e) { Console.WriteLine("MouseDown column " + text.Index); };
            text.MouseUp += delegate(object sender, MouseEventArgs e) { Console.WriteLine("MouseUp column " + text.Index); };
            grid.GridScrolling += delegate(object sender, GridScrollArgs e) { Console.WriteLine("GridScrolling " + e.ScrollOrientation); };

            Bitmap image = new Bitmap(12, 12);
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.FillEllipse(Brushes.SeaGreen, 1, 1, 10, 10);
            }
            for (int i = 0; i < 30; i++)
            {
                GridRow row = new GridRow();
                grid.Rows.Add(row);
                row.Cells[0].Text = "Row " + i;
                row.Cells[1].SetValue(i);
                row.Cells[2].SetValue(i / 4m);
                row.Cells[3].SetValue(i / 3.0);
                row.Cells[4].SetValue(DateTime.Today.AddDays(i));
                row.Cells[5].SetValue(i % 2 == 0);
                ((GridComboBoxCell)row.Cells[7]).Items.AddRange(new string[] { "red", "green", "blue" });
                row.Cells[7].Text = "red";
                row.Cells[10].Text = "Press";
                ((GridTrackBarCell)row.Cells[12]).TrackingTooltip = true;
                row.Cells[13].Image = image;
                row.Cells[14].Text = "shown";
                row.Cells[15].Text = "key " + i;

                ((GridCheckBoxCell)row.Cells[6]).CheckedChanged += delegate(object sender, EventArgs e) { Log("CheckedChanged", sender, ((GridCheckBoxCell)sender).Value); };
                ((GridComboBoxCell)row.Cells[7]).SelectedValueChanged += delegate(object sender, EventArgs e) { Log("SelectedValueChanged", sender, ((GridCell)sender).Text); };
                ((GridEditWithSelectionCell)row.Cells[9]).Click += delegate(object sender, EventArgs e) { Log("Click", sender, null); };
                ((GridButtonCell)row.Cells[10]).Click += delegate(object sender, EventArgs e) { Log("Click", sender, null); };
                ((GridNumericUpDownCell)row.Cells[11]).ValueChanged += delegate(object sender, EventArgs e) { Log("ValueChanged", sender, ((GridNumericUpDownCell)sender).Value); };
                ((GridTrackBarCell)row.Cells[12]).ValueChanged += delegate(object sender, EventArgs e) { Log("ValueChanged", sender, ((GridTrackBarCell)sender).Value); };
                ((GridTrackBarCell)row.Cells[12]).ValueChanging += delegate(object sender, ValueChangingArgs e) { Log("ValueChanging", sender, e.Value); };
            }
            GridExtendedCell first = (GridExtendedCell)grid.Rows[0].Cells[0];
            first.MouseDown += delegate(object sender, MouseEventArgs e) { Log("MouseDown", sender, null); };
            first.MouseUp += delegate(object sender, MouseEventArgs e) { Log("MouseUp", sender, null); };
            grid.Rows[2].Cells[0] = new GridSelectableEditorCell(DateTime.Today.ToShortDateString(), typeof(GridDateTimeEditor));
            ((IExtendedGridCell)grid.Rows[1].Cells[1]).Enabled = false;
            ((IExtendedGridCell)grid.Rows[1].Cells[2]).AllowEditing = false;

            Form form = new Form();
            form.Text = "ExtendedSandGrid example";
            form.ClientSize = new Size(760, 420);
            form.Controls.Add(grid);
            Application.Run(form);
        }

        private static void Log(string name, object sender, object value)
        {
            GridCell cell = (GridCell)sender;
            Console.WriteLine(name + " row " + cell.ParentRow.Index + " column " + cell.ParentColumn.Index + (value == null ? "" : " value " + value));
        }
    }
}
