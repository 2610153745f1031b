/*
 * Draws a row of PdfColumn cells left to right and returns the y just below the row, which
 * PdfTable uses as the next row's top.
 */
using System;
using System.Collections.Generic;
using Xfinium.Pdf;
using Xfinium.Pdf.Graphics;

namespace EvraLio.Shared {
    public class PdfRow {
        #region INSTANCE VARIABLES

        #endregion

        #region PROPERTIES

        public IList<PdfColumn>          Columns                     { get; set; }
        
        #endregion

        #region METHODS

        public double DrawRow(PdfPage page, double x, double y) {
            var oldX = x;
            var oldY = y;

            // One pen, 0.01 inch wide, draws every border line in the row; only its color changes
            // from side to side.
            var linePen = new PdfPen{
                Width = UnitExtensionMethods.InchesToPoints(0.01)
            };

            var maxColumnHeight = 0.0;
            
            // Every cell starts at the row top. x advances by each cell's width, so cells sit edge
            // to edge, and a cell's left line overlaps the previous cell's right line.
            foreach (var column in this.Columns) {
                y = oldY;

                if (column.ShouldDrawLeftLine) {
                    linePen.Color = column.LeftLineColor;
                    page.Graphics.DrawLine(linePen, x, y, x, y + column.Height);
                }
                
                column.DrawColumn(page, x, y);
                
                x += column.Width;

                if (column.ShouldDrawRightLine) {
                    linePen.Color = column.RightLineColor;
                    page.Graphics.DrawLine(linePen, x, y, x, y + column.Height);
                }
                
                maxColumnHeight = Math.Max(maxColumnHeight, column.Height);
                // y becomes the row top plus the tallest cell so far. With heights 10 then 20, the
                // first cell's bottom line sits 10 below the top, the second's sits 20 below, and
                // the method returns top+20. Empty Columns returns the starting y.
                y += maxColumnHeight;
                
                if (column.ShouldDrawTopLine) {
                    linePen.Color = column.TopLineColor;
                    // Top and bottom lines run from this cell's left edge (oldX) to its right edge
                    // (x).
                    page.Graphics.DrawLine(linePen, oldX, oldY, x, oldY);
                }

                if (column.ShouldDrawBottomLine) {
                    linePen.Color = column.BottomLineColor;
                    page.Graphics.DrawLine(linePen, oldX, y, x, y);
                }
                
                oldX = x;
            }

            return y;
        }
        
        #endregion
    }
}
