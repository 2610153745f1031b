// Part of the Xfinium.Pdf replacement: breaks text into lines and measures it.
using System.Collections.Generic;
using PdfSharpCore.Drawing;

namespace Xfinium.Pdf.Graphics.Text
{
    public static class PdfTextEngine
    {
        static readonly XGraphics Measurer = XGraphics.CreateMeasureContext(new XSize(1000, 1000), XGraphicsUnit.Point, XPageDirection.Downwards);

        public static double GetStringHeight(string text, PdfStandardFont font, double width)
        {
            return BreakLines(text, font.XFont, width, false).Count * font.XFont.GetHeight();
        }

        internal static double Measure(string text, XFont font)
        {
            lock (Measurer) return text.Length == 0 ? 0 : Measurer.MeasureString(text, font).Width;
        }

        // Breaks at line feeds and, where a line grows wider than width (when width > 0), between words;
        // a word wider than width alone is broken between letters when forceWrap is set.
        internal static List<string> BreakLines(string text, XFont font, double width, bool forceWrap)
        {
            var lines = new List<string>();
            foreach (var paragraph in (text ?? "").Replace("\r", "").Split('\n'))
            {
                var line = "";
                foreach (var word in paragraph.Split(' '))
                {
                    var candidate = line.Length == 0 ? word : line + " " + word;
                    if (width <= 0 || Measure(candidate, font) <= width)
                    {
                        line = candidate;
                        continue;
                    }
                    if (line.Length > 0) lines.Add(line);
                    line = word;
                    while (forceWrap && line.Length > 1 && Measure(line, font) > width)
                    {
                        var count = line.Length - 1;
                        while (count > 1 && Measure(line.Substring(0, count), font) > width) count--;
                        lines.Add(line.Substring(0, count));
                        line = line.Substring(count);
                    }
                }
                lines.Add(line);
            }
            return lines;
        }
    }
}
