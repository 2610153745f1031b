// Part of the Xfinium.Pdf replacement: the document and its pages.
using System.Collections.Generic;
using System.IO;
using PdfSharpCore.Drawing;
using Xfinium.Pdf.Graphics;

namespace Xfinium.Pdf
{
    public class PdfFixedDocument
    {
        public PdfFixedDocument() { Pages = new PdfPageCollection(this); }

        public PdfPageCollection Pages { get; }

        public void Save(Stream stream)
        {
            using (var document = new PdfSharpCore.Pdf.PdfDocument())
            {
                foreach (var page in Pages)
                {
                    var target = document.AddPage();
                    target.Width = XUnit.FromPoint(page.Width);
                    target.Height = XUnit.FromPoint(page.Height);
                    using (var graphics = XGraphics.FromPdfPage(target))
                    {
                        page.Graphics.Replay(graphics);
                    }
                }
                document.Save(stream, false);
            }
        }
    }

    public class PdfPageCollection : List<PdfPage>
    {
        readonly PdfFixedDocument _document;

        internal PdfPageCollection(PdfFixedDocument document) { _document = document; }

        public PdfPage Add()
        {
            var page = new PdfPage(_document);
            Add(page);
            return page;
        }
    }

    public class PdfPage
    {
        internal PdfPage(PdfFixedDocument document) { Document = document; }

        public PdfFixedDocument Document { get; }
        public double Width { get; set; }
        public double Height { get; set; }
        public PdfGraphics Graphics { get; } = new PdfGraphics();
    }
}
