// Part of the Xfinium.Pdf replacement: page graphics, drawn with PdfSharpCore on saving.
using System;
using System.Collections.Generic;
using PdfSharpCore.Drawing;
using Xfinium.Pdf.Graphics.Text;

namespace Xfinium.Pdf.Graphics
{
    public class PdfGraphics
    {
        readonly List<Action<XGraphics>> _drawings = new List<Action<XGraphics>>();

        internal void Replay(XGraphics graphics) { _drawings.ForEach(draw => draw(graphics)); }

        public void DrawLine(PdfPen pen, double x1, double y1, double x2, double y2)
        {
            var xPen = new XPen(PdfColor.ToX(pen.Color), pen.Width);
            _drawings.Add(g => g.DrawLine(xPen, x1, y1, x2, y2));
        }

        public void DrawRectangle(PdfBrush brush, double x, double y, double width, double height)
        {
            var xBrush = new XSolidBrush(PdfColor.ToX(brush.Color));
            _drawings.Add(g => g.DrawRectangle(xBrush, x, y, width, height));
        }

        // Lines start at layout X/Y (their top left corner) and are aligned within layout Width;
        // a rotation turns them counter-clockwise about that point.
        public void DrawString(string text, PdfStringAppearanceOptions appearance, PdfStringLayoutOptions layout)
        {
            var font = appearance.Font.XFont;
            var brush = new XSolidBrush(PdfColor.ToX(appearance.Brush.Color));
            var lines = PdfTextEngine.BreakLines(text, font, layout.Width, layout.ForceLongWordsWrap);
            var lineHeight = font.GetHeight();
            double x = layout.X, y = layout.Y, width = layout.Width, rotation = layout.Rotation;
            var offsets = new List<double>();
            foreach (var line in lines)
            {
                var free = width > 0 ? width - PdfTextEngine.Measure(line, font) : 0;
                offsets.Add(layout.HorizontalAlign == PdfStringHorizontalAlign.Center ? free / 2 : layout.HorizontalAlign == PdfStringHorizontalAlign.Right ? free : 0);
            }
            _drawings.Add(g =>
            {
                var state = g.Save();
                if (rotation != 0) g.RotateAtTransform(-rotation, new XPoint(x, y));
                for (int i = 0; i < lines.Count; i++)
                {
                    if (lines[i].Length > 0) g.DrawString(lines[i], font, brush, x + offsets[i], y + i * lineHeight, XStringFormats.TopLeft);
                }
                g.Restore(state);
            });
        }
    }
}
