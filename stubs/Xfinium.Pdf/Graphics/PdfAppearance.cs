// Part of the Xfinium.Pdf replacement: colours, brushes, pens, fonts and string options.
using PdfSharpCore.Drawing;
using PdfSharpCore.Pdf;

namespace Xfinium.Pdf.Graphics
{
    public abstract class PdfColor
    {
        internal abstract XColor ToX();

        // A missing colour draws black.
        internal static XColor ToX(PdfColor color) { return color == null ? XColors.Black : color.ToX(); }
    }

    public class PdfRgbColor : PdfColor
    {
        readonly byte _r, _g, _b;

        public PdfRgbColor(byte r, byte g, byte b) { _r = r; _g = g; _b = b; }

        public static PdfRgbColor Black { get; } = new PdfRgbColor(0, 0, 0);
        public static PdfRgbColor White { get; } = new PdfRgbColor(255, 255, 255);
        public static PdfRgbColor LightGray { get; } = new PdfRgbColor(211, 211, 211);
        public static PdfRgbColor Wheat { get; } = new PdfRgbColor(245, 222, 179);

        internal override XColor ToX() { return XColor.FromArgb(_r, _g, _b); }
    }

    public class PdfBrush
    {
        public PdfColor Color { get; set; } = PdfRgbColor.Black;
    }

    public class PdfPen
    {
        public PdfColor Color { get; set; } = PdfRgbColor.Black;
        public double Width { get; set; } = 1;
    }

    public enum PdfStandardFontFace { Helvetica }

    public class PdfStandardFont
    {
        static PdfStandardFont() { HelveticaFontResolver.Install(); }

        /// <summary>
        /// The face argument is ignored and text is set in regular DejaVu Sans rather than
        /// Xfinium's standard Helvetica, so text widths can differ.
        /// </summary>
        public PdfStandardFont(PdfStandardFontFace face, double size)
        {
            XFont = new XFont("Helvetica", size, XFontStyle.Regular, new XPdfFontOptions(PdfFontEncoding.WinAnsi));
        }

        internal XFont XFont { get; }
    }

    public enum PdfStringHorizontalAlign { Left, Center, Right }

    public class PdfStringAppearanceOptions
    {
        public PdfBrush Brush { get; set; }
        public PdfStandardFont Font { get; set; }
    }

    public class PdfStringLayoutOptions
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Rotation { get; set; }
        public PdfStringHorizontalAlign HorizontalAlign { get; set; }
        public bool ForceLongWordsWrap { get; set; }
    }
}
