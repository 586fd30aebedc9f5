// Stand-in for the reporting library (GrapeCity ActiveReports): the exports, each written from the
// document's pages. PDF: one page a page, text in Helvetica where it stands, pictures as RGB
// images. RTF, HTML, text and the Excel sheet (SpreadsheetML): the text in page order, a line for
// each row of items that share a top. TIFF: the pages drawn with System.Drawing, one under another.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using GrapeCity.ActiveReports.Document;

namespace GrapeCity.ActiveReports.Export
{
    internal static class TextRows
    {
        /// <summary>
        /// The page's texts as rows: the items that share a top, left to right, rows top down.
        /// </summary>
        public static IEnumerable<string[]> Of(Page page)
        {
            return page.Items.Where(i => i.Image == null)
                .GroupBy(i => Math.Round(i.Top, 2))
                .OrderBy(g => g.Key)
                .Select(g => g.OrderBy(i => i.Left).Select(i => i.Text).ToArray());
        }

        public static void Write(string path, Encoding encoding, string header, string footer, string pageBreak, Func<string[], string> row, SectionDocument document)
        {
            var text = new StringBuilder(header);
            for (var i = 0; i < document.Pages.Count; i++)
            {
                if (i > 0)
                    text.Append(pageBreak);
                foreach (var cells in Of(document.Pages[i]))
                    text.Append(row(cells));
            }

            File.WriteAllText(path, text.Append(footer).ToString(), encoding);
        }
    }
}

namespace GrapeCity.ActiveReports.Export.Pdf.Section
{
    public class PdfExport
    {
        private const float PointsPerInch = 72f;

        public void Export(SectionDocument document, string filePath)
        {
            var objects = new List<string> { null, null, "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>" };
            var kids = new List<string>();
            foreach (var page in document.Pages)
            {
                var content = new StringBuilder();
                var images = new StringBuilder();
                foreach (var item in page.Items)
                {
                    var x = N(item.Left * PointsPerInch);
                    if (item.Image == null)
                    {
                        content.Append($"BT /F1 10 Tf {x} {N((page.Height - item.Top) * PointsPerInch - 10)} Td ({Escape(item.Text)}) Tj ET\n");
                        continue;
                    }

                    objects.Add(ImageObject(item));
                    images.Append($"/Im{objects.Count} {objects.Count} 0 R ");
                    content.Append($"q {N(item.Width * PointsPerInch)} 0 0 {N(item.Height * PointsPerInch)} {x} {N((page.Height - item.Top - item.Height) * PointsPerInch)} cm /Im{objects.Count} Do Q\n");
                }

                objects.Add($"<< /Length {content.Length} >>\nstream\n{content}endstream");
                objects.Add($"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 {N(page.Width * PointsPerInch)} {N(page.Height * PointsPerInch)}] /Resources << /Font << /F1 3 0 R >> /XObject << {images}>> >> /Contents {objects.Count} 0 R >>");
                kids.Add($"{objects.Count} 0 R");
            }

            objects[0] = "<< /Type /Catalog /Pages 2 0 R >>";
            objects[1] = $"<< /Type /Pages /Kids [{string.Join(" ", kids)}] /Count {kids.Count} >>";

            // Latin-1 keeps one byte a character, so string lengths are byte offsets.
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (var i = 0; i < objects.Count; i++)
            {
                offsets.Add(pdf.Length);
                pdf.Append($"{i + 1} 0 obj\n{objects[i]}\nendobj\n");
            }

            var xref = pdf.Length;
            pdf.Append($"xref\n0 {objects.Count + 1}\n0000000000 65535 f \n");
            foreach (var offset in offsets)
                pdf.Append($"{offset:D10} 00000 n \n");
            pdf.Append($"trailer\n<< /Size {objects.Count + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            File.WriteAllBytes(filePath, Encoding.GetEncoding("iso-8859-1").GetBytes(pdf.ToString()));
        }

        private static string ImageObject(PageItem item)
        {
            using (var bitmap = item.LoadImage())
            {
                var pixels = new StringBuilder();
                for (var y = 0; y < bitmap.Height; y++)
                {
                    for (var x = 0; x < bitmap.Width; x++)
                    {
                        var color = bitmap.GetPixel(x, y);
                        pixels.Append((char)color.R).Append((char)color.G).Append((char)color.B);
                    }
                }

                return $"<< /Type /XObject /Subtype /Image /Width {bitmap.Width} /Height {bitmap.Height} /ColorSpace /DeviceRGB /BitsPerComponent 8 /Length {pixels.Length} >>\nstream\n{pixels}\nendstream";
            }
        }

        private static string Escape(string text)
        {
            return new string(text.Select(c => c > 255 ? '?' : c).ToArray()).Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)");
        }

        private static string N(float value) => value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}

namespace GrapeCity.ActiveReports.Export.Word.Section
{
    public class RtfExport
    {
        public void Export(SectionDocument document, string filePath)
        {
            TextRows.Write(filePath, Encoding.ASCII, "{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Arial;}}\\fs20\n", "}\n", "\\page\n",
                cells => string.Join("\\tab ", cells.Select(Escape)) + "\\par\n", document);
        }

        private static string Escape(string text)
        {
            var rtf = new StringBuilder();
            foreach (var c in text)
            {
                if (c == '\\' || c == '{' || c == '}')
                    rtf.Append('\\').Append(c);
                else if (c > 127)
                    rtf.Append("\\u").Append((short)c).Append('?');
                else
                    rtf.Append(c);
            }

            return rtf.ToString();
        }
    }
}

namespace GrapeCity.ActiveReports.Export.Html.Section
{
    public class HtmlExport
    {
        public void Export(SectionDocument document, string filePath)
        {
            TextRows.Write(filePath, new UTF8Encoding(false), "<!DOCTYPE html>\n<html><head><meta charset=\"utf-8\"><title>Report</title></head><body>\n", "</body></html>\n", "<hr>\n",
                cells => "<p>" + string.Join(" ", cells.Select(WebUtility.HtmlEncode)) + "</p>\n", document);
        }
    }
}

namespace GrapeCity.ActiveReports.Export.Xml.Section
{
    public class TextExport
    {
        public Encoding Encoding { get; set; } = Encoding.UTF8;

        public void Export(SectionDocument document, string filePath)
        {
            TextRows.Write(filePath, Encoding, string.Empty, string.Empty, "\f", cells => string.Join("\t", cells) + Environment.NewLine, document);
        }
    }
}

namespace GrapeCity.ActiveReports.Export.Excel.Section
{
    public class XlsExport
    {
        public void Export(SectionDocument document, string filePath)
        {
            TextRows.Write(filePath, new UTF8Encoding(false),
                "<?xml version=\"1.0\"?>\n<?mso-application progid=\"Excel.Sheet\"?>\n<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">\n<Worksheet ss:Name=\"Report\"><Table>\n",
                "</Table></Worksheet></Workbook>\n", string.Empty,
                cells => "<Row>" + string.Concat(cells.Select(c => "<Cell><Data ss:Type=\"String\">" + WebUtility.HtmlEncode(c) + "</Data></Cell>")) + "</Row>\n", document);
        }
    }
}

namespace GrapeCity.ActiveReports.Export.Image.Tiff.Section
{
    public class TiffExport
    {
        private const float Dpi = 96f;

        /// <summary>
        /// Writes the pages one under another in a single TIFF image (Mono's System.Drawing
        /// cannot add frames).
        /// </summary>
        public void Export(SectionDocument document, string filePath)
        {
            var width = (int)(document.Pages.Max(p => p.Width) * Dpi);
            var height = (int)(document.Pages.Sum(p => p.Height) * Dpi);
            using (var bitmap = new Bitmap(width, height))
            {
                bitmap.SetResolution(Dpi, Dpi);
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    foreach (var page in document.Pages)
                    {
                        page.Draw(graphics, Dpi);
                        graphics.TranslateTransform(0, page.Height * Dpi);
                    }
                }

                bitmap.Save(filePath, ImageFormat.Tiff);
            }
        }
    }
}
