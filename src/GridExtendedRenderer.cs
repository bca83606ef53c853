using System;
using System.Drawing;
using System.Windows.Forms;

using Divelements.SandGrid;
using Divelements.SandGrid.Rendering;

namespace Vector.CANalyzer.ExtendedSandGrid
{
    /// <summary>
    /// Provides a renderer derived from WindowsXPRenderer renderer with some extensions
    /// What are the extensions?
    /// 1) support to draw column header in two rows in form of one Grid height and best fit for each column header cell
    ///    There will be two values for each column header. One the headertext and the other the name of the band
    ///    the column belongs to.
    /// 2) supports column headers spanning the width of several columns
    /// </summary>
    public class GridExtendedRenderer : WindowsXPRenderer
    {
        #region private member variables

        /// <summary>
        /// temporary column
        /// </summary>
        GridColumn mColTemp;

        #endregion

        #region private functions

        /// <summary>
        /// This function returns the band that has to be drawn for the colum that is drawn
        /// </summary>
        /// <param name="column">The GridColumn being drawn</param>
        /// <param name="grid">The ExtendedSandGrid on which the GridColum is placed</param>
        /// <returns></returns>
        private GridBand GetBandForColumn(GridColumn column, ExtendedSandGrid grid)
        {
            // Run in all bands
            foreach (GridBand band in grid.GridBands)
            {
                // Get start index and end index
                int iBandStartIndex = band.StartColumn.Index;
                // Bands are matched by column index: a band covers Width columns starting at its
                // StartColumn index. The first matching band wins.
                int iBandEndIndex = iBandStartIndex + band.Witdh;
    
                // Check if the column that has to be drawn is in the index area of this band
                if (column.Index >= iBandStartIndex && column.Index < iBandEndIndex)
                {
                    // then break the loop and returns the band
                    return band;
                }
            }

            // in case no band is found return null
            return null;
        }

        /// <summary>
        /// Checks if the header of that column has to be draw
        /// </summary>
        /// <remarks>
        /// Because of the column spanning the location on which the header is drawn depends on the width that is spanned from previouse colums
        /// </remarks>
        /// <param name="column"></param>
        /// <param name="grid"></param>
        /// <returns></returns>
        private bool CheckIfColumnHasToBeDrawn(GridColumn column, ExtendedSandGrid grid)
        {
            // A column's header is hidden when an earlier extended column spans across it. With
            // column 2 spanning 3, columns 3 and 4 are not drawn.
            // When Spanning Headers not enabled
            if( !grid.EnableSpanningHeader )
            {
                // do nothing
                return true;
            }

            // get the index of the column
            int iColumnIndex = column.Index;

            // Iterate through the preceding columns
            for( int iStepThruColumns=0; iStepThruColumns<iColumnIndex; iStepThruColumns++ )
            {
                // check if GridColumn implements the IExtendedGridColumn interface
                if( grid.Columns[iStepThruColumns] is IExtendedGridColumn )
                {
                    // store the GridColumn
                    IExtendedGridColumn extendedColumn = (grid.Columns[iStepThruColumns] as IExtendedGridColumn);

                    // The span covers the indexes from the column's own index up to, but not
                    // including, index + SpanningWidth.
                    if( ( extendedColumn.SpanningWidth + grid.Columns[iStepThruColumns].Index ) > column.Index )
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        #endregion

        #region Constructor
        /// <summary>
        /// A blank, text-free column used only to paint header chrome, so the base renderer does
        /// not draw the real header text at the spanned size.
        /// </summary>
        public GridExtendedRenderer()
        {
            // init the temporary column
            this.mColTemp = new GridColumn(string.Empty);
        }
        #endregion

        #region WindowsXPRenderer overrides

        /// <summary>
        /// Overriden DrawColumnHeader
        /// We intercept before drawing to draw band and spanning headers
        /// </summary>
        public override void DrawColumnHeader(Graphics graphics, GridColumn column, Rectangle bounds, TextFormattingInformation textFormat, DrawItemState state)
        {
            if (column != null)
            {
                // we need to check first wether the Grid is ExtendedSandGrid
                if (column.Grid.SandGrid is ExtendedSandGrid)
                {
                    // Retrieve it
                    ExtendedSandGrid baseGrid = ((ExtendedSandGrid)column.Grid.SandGrid);

                    // check if Extended Grid has enabled GridBands
                    if (baseGrid.EnableBands == true)
                    {
                        // A null band means the column gets a full-height header, spanned if
                        // configured.
                        GridBand band = this.GetBandForColumn(column, baseGrid);

                        // store the bounds to temporary variable
                        Rectangle tmpBounds = bounds;

                        // check if the band is valid
                        if (band != null)
                        {
                            // Draw in the lower cell of bounds
                            textFormat.TextFormatFlags = textFormat.TextFormatFlags | TextFormatFlags.Bottom;

                            // The bottom and vertical-centre flags are mutually exclusive, so
                            // vertical centring is removed to keep the text in the lower half.
                            textFormat.TextFormatFlags = textFormat.TextFormatFlags & ~TextFormatFlags.VerticalCenter;

                            // Only the first column of a band draws the band caption across the
                            // band's combined width. Widths past the last column are ignored.
                            if (band.StartColumn == column)
                            {
                                // halve the row height
                                Rectangle tmpBoundsBand = bounds;
                                
                                for (int iColIndex = column.Index + 1; iColIndex < column.Index + band.Witdh; iColIndex++)
                                {
                                    if (iColIndex < baseGrid.Columns.Count)
                                    {
                                        tmpBoundsBand.Width += baseGrid.Columns[iColIndex].Width;
                                    }
                                }

                                tmpBoundsBand.Height = (tmpBoundsBand.Height / 2);

                                base.DrawColumnHeader(graphics, mColTemp, tmpBoundsBand, textFormat, 0);

								if (tmpBoundsBand.Width > 0)
								{
									using (SolidBrush brushTxt = new SolidBrush(column.ForeColor))
									{
										StringFormat sfDrawBandHeaderText = textFormat.StringFormat;

										// This changes the StringFormat held by textFormat, so
										// later draws that use the same object are also centred.
										sfDrawBandHeaderText.LineAlignment = StringAlignment.Center;
										sfDrawBandHeaderText.Alignment = StringAlignment.Center;

										// draw the text
										graphics.DrawString(band.Name, column.Font, brushTxt, tmpBoundsBand, sfDrawBandHeaderText);
									}
								}
                            }

                            // halve the row height
                            tmpBounds.Offset(0, (tmpBounds.Height / 2));
                            // The lower half gets the rest of the height, so odd heights are
                            // covered. A 21 px header gives 10 px for the band and 11 px starting
                            // at offset 10; a 20 px header gives 10 px and 10 px.
                            tmpBounds.Height = tmpBounds.Height - (tmpBounds.Height / 2);

                            DrawSpannedHeader(column, baseGrid, tmpBounds, graphics, textFormat, state);
						}
						else
						{
							DrawSpannedHeader(column, baseGrid, tmpBounds, graphics, textFormat, state);
						}
					}
					else
					{
						// base method
						base.DrawColumnHeader(graphics, column, bounds, textFormat, state);
					}
                }
                else
                {
                    // base method
                    base.DrawColumnHeader(graphics, column, bounds, textFormat, state);
                }
            }
            else
            {
                // base method
                base.DrawColumnHeader(graphics, column, bounds, textFormat, state);
            }
        }
        #endregion

        /// <summary>
        /// Draws one header, widened across its SpanningWidth columns. Covered columns return early
        /// without painting.
        /// </summary>
        private void DrawSpannedHeader(GridColumn column, ExtendedSandGrid grid, Rectangle rectHeader, Graphics graphics, TextFormattingInformation textFormat, DrawItemState state)
        {
            if (CheckIfColumnHasToBeDrawn(column, grid))
            {
                // check if enabled
                if (grid.EnableSpanningHeader)
                {
                    // Check if GridColumn implements the IExtendedGridColumn interface
                    if (column is IExtendedGridColumn)
                    {
                        // retrieve the column
                        IExtendedGridColumn spanColumn = (column as IExtendedGridColumn);

                        for (int iColIndex = column.Index + 1; iColIndex < column.Index + spanColumn.SpanningWidth; iColIndex++)
                        {
                            if (iColIndex < grid.Columns.Count)
                            {
                                rectHeader.Width += grid.Columns[iColIndex].Width;
                            }
                        }
                    }
                }

                // set the column width
                mColTemp.Width = column.Width;

                // Base chrome is drawn with the blank column, and the header text is drawn
                // separately below, centred over the whole spanned rectangle.
                base.DrawColumnHeader(graphics, mColTemp, rectHeader, textFormat, state);

				if (rectHeader.Width > 0)
				{
					using (SolidBrush brushTxt = new SolidBrush(column.ForeColor))
					{
						StringFormat sfDrawBandHeaderText = textFormat.StringFormat;

						sfDrawBandHeaderText.LineAlignment = StringAlignment.Center;
						sfDrawBandHeaderText.Alignment = StringAlignment.Center;

						// draw the text
						graphics.DrawString(column.HeaderText, column.Font, brushTxt, rectHeader, sfDrawBandHeaderText);
					}
				}
            }
        }
    }
}
