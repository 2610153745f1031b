// Part of the Xfinium.Pdf replacement: DejaVu Sans for the standard Helvetica font.
using System.IO;
using PdfSharpCore.Fonts;

namespace Xfinium.Pdf.Graphics
{
    class HelveticaFontResolver : IFontResolver
    {
        const string Folder = "/usr/share/fonts/truetype/dejavu/";

        internal static void Install()
        {
            if (!(GlobalFontSettings.FontResolver is HelveticaFontResolver)) GlobalFontSettings.FontResolver = new HelveticaFontResolver();
        }

        public string DefaultFontName => "Helvetica";

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return new FontResolverInfo(isBold ? "DejaVuSans-Bold" : "DejaVuSans");
        }

        public byte[] GetFont(string faceName) { return File.ReadAllBytes(Folder + faceName + ".ttf"); }
    }
}
