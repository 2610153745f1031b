/*
 * Lays out a table of PdfRows on one or more pages of a document, starting at Position on the
 * given page. Header rows are drawn first, then body rows in order. When a row would reach the
 * bottom margin, a new page is added, the header rows are repeated at its top, and then the row is
 * drawn.
 */
using System.Collections.Generic;
using System.Linq;
using Xfinium.Pdf;

namespace EvraLio.Shared {
    public class PdfTable {
        #region INSTANCE VARIABLES

        /// <summary>
        /// Draw moves only a local copy of this page to new pages, so a second call to Draw
        /// restarts on the starting page.
        /// </summary>
        PdfPage _currentPage;

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Margin checked only at the bottom of the page for page breaks, half an inch by default.
        /// </summary>
        public double               PageMargin { get; set; } = UnitExtensionMethods.InchesToPoints(0.5);
        
        #endregion

        #region CONSTRUCTOR

        public PdfTable(PdfPage pdfPage, IList<PdfRow> headerRows, IList<PdfRow> rows, Position position) {
            _currentPage = pdfPage;
            
            this.Document       = pdfPage.Document;
            this.HeaderRows     = headerRows;
            this.Rows           = rows;
            this.Position       = position;
        }
        
        #endregion

        #region PROPERTIES

        public PdfFixedDocument    Document    { get; private set; }
        public IList<PdfRow>       HeaderRows  { get; private set; }
        public IList<PdfRow>       Rows        { get; private set; }

        public Position            Position    { get; private set; }

        #endregion

        #region METHODS

        public void Draw() {
            #region Draw Header

            PdfPage currentPage = _currentPage;

            var y = this.Position.Y;

            foreach (var headerRow in this.HeaderRows) {
                y = headerRow.DrawRow(currentPage, this.Position.X, y);
            }

            #endregion
            #region Rows

            foreach (var row in this.Rows) {
                // The tallest cell gives the space the row will take. A row with no columns makes
                // Max throw.
                var rowHeight = row.Columns.Max(column => column.Height);

                // For example, with page height 792 and margin 36, a row whose bottom would reach
                // 756 or more moves to a new page.
                if (y + rowHeight >= currentPage.Height - this.PageMargin) {
                    // Rows on the new page restart at the table's original Y, not at a top margin.
                    y = this.Position.Y;
                    
                    currentPage = this.AddPage();
                    
                    foreach (var headerRow in this.HeaderRows) {
                        y = headerRow.DrawRow(currentPage, this.Position.X, y);
                    }
                }

                y = row.DrawRow(currentPage, this.Position.X, y);
            }

            #endregion
        }

        PdfPage AddPage() {
            var page = this.Document.Pages.Add();

            // Every added page uses the default size constants, whatever the size of the starting
            // page.
            page.Width  = Constants.DefaultPageWidth;
            page.Height = Constants.DefaultPageHeight;

            return page;
        }

        #endregion
    }
}
