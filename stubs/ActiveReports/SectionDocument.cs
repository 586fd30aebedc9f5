// Stand-in for the reporting library (GrapeCity ActiveReports): a run report's pages, saved and
// loaded (.rdf) in a plain XML format of the stand-in's own:
//   <Document><Page Width="8.5" Height="11">
//     <Text Left="1" Top="1" Width="2" Height="0.25">value</Text>
//     <Picture Left="1" Top="2" Width="1" Height="1">PNG bytes in base64</Picture>
//   </Page></Document>
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using GrapeCity.ActiveReports.SectionReportModel;

namespace GrapeCity.ActiveReports.Document.Section
{
    public enum PageOrientation
    {
        Portrait,
        Landscape
    }
}

namespace GrapeCity.ActiveReports.Document
{
    public class SectionDocument
    {
        public List<Page> Pages { get; } = new List<Page>();

        public void Save(string path)
        {
            var xml = new XmlDocument();
            var root = xml.AppendChild(xml.CreateElement("Document"));
            foreach (var page in Pages)
            {
                var pageElement = (XmlElement)root.AppendChild(xml.CreateElement("Page"));
                pageElement.SetAttribute("Width", Text(page.Width));
                pageElement.SetAttribute("Height", Text(page.Height));
                foreach (var item in page.Items)
                {
                    var element = (XmlElement)pageElement.AppendChild(xml.CreateElement(item.Image == null ? "Text" : "Picture"));
                    element.SetAttribute("Left", Text(item.Left));
                    element.SetAttribute("Top", Text(item.Top));
                    element.SetAttribute("Width", Text(item.Width));
                    element.SetAttribute("Height", Text(item.Height));
                    element.InnerText = item.Image == null ? item.Text : Convert.ToBase64String(item.Image);
                }
            }

            using (var stream = File.Create(path))
                xml.Save(stream);
        }

        public void Load(string path)
        {
            var xml = new XmlDocument();
            using (var stream = File.OpenRead(path))
                xml.Load(stream);
            if (xml.DocumentElement?.Name != "Document")
                throw new ReportException(path + " is not a report document.");

            Pages.Clear();
            foreach (XmlElement pageElement in xml.DocumentElement.ChildNodes.OfType<XmlElement>())
            {
                var page = new Page { Width = SectionReport.Number(pageElement, "Width", 8.5f), Height = SectionReport.Number(pageElement, "Height", 11f) };
                foreach (XmlElement element in pageElement.ChildNodes.OfType<XmlElement>())
                {
                    page.Items.Add(new PageItem
                    {
                        Left = SectionReport.Number(element, "Left", 0f),
                        Top = SectionReport.Number(element, "Top", 0f),
                        Width = SectionReport.Number(element, "Width", 0f),
                        Height = SectionReport.Number(element, "Height", 0f),
                        Text = element.Name == "Text" ? element.InnerText : null,
                        Image = element.Name == "Picture" ? Convert.FromBase64String(element.InnerText) : null
                    });
                }

                Pages.Add(page);
            }
        }

        private static string Text(float value) => value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// One page, its size and its items in inches from the page's top left corner.
    /// </summary>
    public class Page
    {
        public float Width { get; set; }

        public float Height { get; set; }

        public List<PageItem> Items { get; } = new List<PageItem>();

        /// <summary>
        /// Draws the page at the given scale (pixels an inch) from the graphics' origin.
        /// </summary>
        internal void Draw(Graphics graphics, float scale)
        {
            graphics.FillRectangle(Brushes.White, 0, 0, Width * scale, Height * scale);
            using (var font = new Font(FontFamily.GenericSansSerif, 10f))
            {
                foreach (var item in Items)
                {
                    var box = new RectangleF(item.Left * scale, item.Top * scale, item.Width * scale, item.Height * scale);
                    if (item.Image == null)
                    {
                        graphics.DrawString(item.Text, font, Brushes.Black, box);
                        continue;
                    }

                    using (var image = item.LoadImage())
                        graphics.DrawImage(image, box);
                }
            }
        }
    }

    /// <summary>
    /// A text or, when Image holds PNG bytes, a picture.
    /// </summary>
    public class PageItem
    {
        public PageItem()
        {
        }

        internal PageItem(ARControl control, string text) : this(control)
        {
            Text = text ?? string.Empty;
        }

        internal PageItem(ARControl control, Image image) : this(control)
        {
            using (var stream = new MemoryStream())
            {
                image.Save(stream, ImageFormat.Png);
                Image = stream.ToArray();
            }
        }

        private PageItem(ARControl control)
        {
            Left = control.Left;
            Top = control.Top;
            Width = control.Width;
            Height = control.Height;
        }

        public float Left { get; set; }

        public float Top { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }

        public string Text { get; set; }

        public byte[] Image { get; set; }

        internal PageItem MovedBy(float x, float y)
        {
            var moved = (PageItem)MemberwiseClone();
            moved.Left += x;
            moved.Top += y;
            return moved;
        }

        internal Bitmap LoadImage() => new Bitmap(new MemoryStream(Image));
    }
}
