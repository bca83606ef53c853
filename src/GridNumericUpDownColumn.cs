using System;
using Divelements.SandGrid;
using System.Windows.Forms;
using System.ComponentModel;

namespace Vector.CANalyzer.ExtendedSandGrid
{
  /// <summary>
  /// Integer column whose cells are numeric up/down cells.
  /// </summary>
  public class GridNumericUpDownColumn:  GridExtendedIntegerColumn
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public GridNumericUpDownColumn()
    {
    }

    /// <summary>
    /// Constructor with default values format.
    /// </summary>
    /// <param name="text">Column header text.</param>
    /// <param name="width">Column width in pixel.</param>
    public GridNumericUpDownColumn(string text, int width)
      : base(text, width)
    {
    }

    /// <summary>
    /// Implementation of abstract method CreateCell.
    /// </summary>
    /// <returns>Instance of the column.</returns>
    public override GridCell CreateCell()
    {
      return new GridNumericUpDownCell();
    }

    /// <summary>
    /// Parse the formatted text returning a value object of the given desired type.
    /// </summary>
    /// <param name="row">The GridRow containing the formatted text and desired type.</param>
    /// <param name="formattedValue">The object being parsed. If it is System.String then it is parsed accord to the column formatting.</param>
    /// <param name="desiredType">The type to which the value should be converted. This must be the same as the GridCell value type.</param>
    /// <returns>The value produced by parsing the text.</returns>
    protected override Object ParseValue(GridRow row, Object formattedValue, Type desiredType)
    {
      // A parse failure is shown to the user, and the cell text is then tried through the type
      // converter instead.
      try
      {
        return base.ParseValue(row, formattedValue, desiredType);
      }
      catch(Exception e)
      {
        MessageBox.Show(e.Message);
      }
      object result;
      if (TypeDescriptor.GetConverter(desiredType).CanConvertFrom(row.Cells[this.Index].Text.GetType()))
      {
        result = TypeDescriptor.GetConverter(desiredType).ConvertFrom(row.Cells[this.Index].Text);
        // Only a result of exactly the desired type is returned; otherwise the value falls back to
        // 0.
        if (result.GetType() == desiredType)
        {
          return result;
        }
      }
      // A converter that cannot convert from a string throws here, and text that does not parse
      // throws at the ConvertFrom above.
      return TypeDescriptor.GetConverter(desiredType).ConvertFrom("0");
    }
  }
}
