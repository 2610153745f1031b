/*
 * Describes one table cell for Xfinium PDF: its text, size, alignment, background, padding,
 * per-side border flags and colors, and text orientation. DrawColumn paints the background and
 * then lays out the text. PdfRow reads the border flags and colors and draws the lines; this class
 * does not.
 */
using Xfinium.Pdf.Graphics;
using Xfinium.Pdf;

namespace EvraLio.Shared {
    public class PdfColumn {
        #region INSTANCE VARIABLES

        #endregion

        #region PROPERTIES

        /// <summary>
        /// Width and Height are in page coordinate units. Height also sets the row's height in
        /// PdfRow and decides page breaks in PdfTable.
        /// </summary>
        public string                    Content                     { get; set; }
        public double                    Width                       { get; set; }
        public double                    Height                      { get; set; }
        public TextAlignment             TextAlignment               { get; set; }
        
        public PdfColor                  Background                  { get; set; } = PdfRgbColor.White;
        
        /// <summary>
        /// Inset between the cell edge and its text, applied differently for horizontal and rotated
        /// text.
        /// </summary>
        public double                    ColumnPadding               { get; set; } = 2;
        
        public bool                      ShouldDrawLeftLine          { get; set; } = true;
        public bool                      ShouldDrawTopLine           { get; set; } = true;
        public bool                      ShouldDrawRightLine         { get; set; } = true;
        public bool                      ShouldDrawBottomLine        { get; set; } = true;
        
        public PdfColor                  LeftLineColor               { get; set; } = PdfRgbColor.Black;
        public PdfColor                  TopLineColor                { get; set; } = PdfRgbColor.Black;
        public PdfColor                  RightLineColor              { get; set; } = PdfRgbColor.Black;
        public PdfColor                  BottomLineColor             { get; set; } = PdfRgbColor.Black;

        /// <summary>
        /// Any value other than Horizontal draws the text rotated 90 degrees.
        /// </summary>
        public TextCellOrientation       Orientation                 { get; set; } = TextCellOrientation.Horizontal;

        #endregion

        #region METHODS

        public void DrawColumn(PdfPage page, double x, double y) {
            #region Draw background

            var backgroundBrush = new PdfBrush {
                Color = this.Background
            };

            // The background is painted before the text so that the text stays visible on top of
            // it.
            page.Graphics.DrawRectangle(backgroundBrush, x, y, this.Width, this.Height);

            #endregion

            DrawTextInCell(page, x, y);
        }

        void DrawTextInCell(PdfPage page, double x, double y) {
            var textAppearance = new PdfStringAppearanceOptions();

            textAppearance.Brush        = new PdfBrush();
            // Text always uses 7-point Helvetica, whatever the cell size.
            textAppearance.Font         = new PdfStandardFont(PdfStandardFontFace.Helvetica, 7);

            var layoutOptions = new PdfStringLayoutOptions();
            // Words longer than the layout width are broken so they do not run past the cell.
            layoutOptions.ForceLongWordsWrap = true;
            
            if (this.Orientation == TextCellOrientation.Horizontal) {
                layoutOptions.X = x + this.ColumnPadding;
                layoutOptions.Y = y + this.ColumnPadding;
                // Padding is subtracted only once, so the text box runs from the left padding to
                // the right edge of the cell. For example, Width 60 with padding 2 gives a box
                // starting at x+2 that is 58 wide.
                layoutOptions.Width = this.Width - this.ColumnPadding;

                // An alignment outside these three cases leaves the layout's default alignment in
                // place.
                switch (this.TextAlignment) {
                    case TextAlignment.Left:   layoutOptions.HorizontalAlign = PdfStringHorizontalAlign.Left;    break;
                    case TextAlignment.Center: layoutOptions.HorizontalAlign = PdfStringHorizontalAlign.Center;  break;
                    case TextAlignment.Right:  layoutOptions.HorizontalAlign = PdfStringHorizontalAlign.Right;   break;
                };
            }
            else {
                // Rotated text is anchored near the bottom of the cell's horizontal middle. Its
                // layout width is the cell height, so it runs along the cell's vertical extent.
                // For example, x 100, Width 20, Height 80 and padding 2 give X 108, Y y+76 and
                // width 80.
                var layoutX = x + this.Width / 2f - this.ColumnPadding;

                var layoutY = y + this.Height - this.ColumnPadding * 2;

                layoutOptions.X         = layoutX;
                layoutOptions.Y         = layoutY;
                layoutOptions.Width     = this.Height;
                layoutOptions.Rotation  = 90;
            }

            page.Graphics.DrawString(this.Content, textAppearance, layoutOptions);
        }
        
        PdfStringHorizontalAlign MapTextAlignment(TextAlignment textAlignment) {
            switch (this.TextAlignment)
            {
                case TextAlignment.Left:   return PdfStringHorizontalAlign.Left;
                case TextAlignment.Center: return PdfStringHorizontalAlign.Center;
                case TextAlignment.Right:  return PdfStringHorizontalAlign.Right;
                default:                   return PdfStringHorizontalAlign.Left;
            }
        }

        #endregion
    }
}
