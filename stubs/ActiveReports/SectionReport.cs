// Stand-in for the reporting library (GrapeCity ActiveReports), which no registry serves: only
// the members that the viewer calls, doing their work on the stand-in's own plain formats.
//
// Layout (.rpx) format of this stand-in; sizes are in inches:
//   <Report PaperWidth="8.5" PaperHeight="11" Orientation="Portrait|Landscape" PrintWidth="6.5">
//     <Margins Top="1" Bottom="1" Left="1" Right="1" Gutter="0" />             (optional)
//     <DataSource FileURL="parts.xml" RecordsetPattern="//part" />            (optional)
//     <Section Name="ReportHeader" Height="0.5"> controls </Section>          (printed once)
//     <Detail Name="Detail" Height="0.3"> controls </Detail>                  (once a record)
//   </Report>
// Sections print in layout order. A control is one of
//   <TextBox Name="" Left="" Top="" Width="" Height="" DataField="xpath" Text="" Visible="true" />
//   <Label ... Text="" />   <Picture ... />   <SubReport ... ReportName="-child.rpx" />
// A text box takes its Value from its DataField, an XPath read in the record (the node that the
// data source's RecordsetPattern selects in FileURL's XML).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using GrapeCity.ActiveReports.Data;
using GrapeCity.ActiveReports.Document;
using GrapeCity.ActiveReports.Document.Section;
using GrapeCity.ActiveReports.SectionReportModel;

namespace GrapeCity.ActiveReports
{
    /// <summary>
    /// Thrown when a layout or a script reference cannot be used.
    /// </summary>
    public class ReportException : Exception
    {
        public ReportException(string message, Exception inner = null) : base(message, inner)
        {
        }
    }

    public class Margins
    {
        public float Top { get; set; } = 1f;

        public float Bottom { get; set; } = 1f;

        public float Left { get; set; } = 1f;

        public float Right { get; set; } = 1f;
    }

    public class PageSettings
    {
        public Margins Margins { get; } = new Margins();

        public float Gutter { get; set; }

        public bool MirrorMargins { get; set; }

        public PageOrientation Orientation { get; set; } = PageOrientation.Portrait;

        public float PaperWidth { get; set; } = 8.5f;

        public float PaperHeight { get; set; } = 11f;
    }

    public class SectionReport
    {
        private readonly List<string> scriptReferences = new List<string>();

        public PageSettings PageSettings { get; } = new PageSettings();

        public float PrintWidth { get; set; } = 6.5f;

        public object DataSource { get; set; }

        public SectionCollection Sections { get; } = new SectionCollection();

        public SectionDocument Document { get; private set; } = new SectionDocument();

        public void LoadLayout(XmlReader reader)
        {
            try
            {
                var layout = new XmlDocument();
                layout.Load(reader);
                var root = layout.DocumentElement;
                if (root == null || root.Name != "Report")
                    throw new ReportException("The layout has no Report element.");

                PageSettings.PaperWidth = Number(root, "PaperWidth", PageSettings.PaperWidth);
                PageSettings.PaperHeight = Number(root, "PaperHeight", PageSettings.PaperHeight);
                PrintWidth = Number(root, "PrintWidth", PrintWidth);
                if (root.HasAttribute("Orientation"))
                    PageSettings.Orientation = (PageOrientation)Enum.Parse(typeof(PageOrientation), root.GetAttribute("Orientation"), true);

                foreach (XmlElement element in root.ChildNodes.OfType<XmlElement>())
                {
                    switch (element.Name)
                    {
                        case "Margins":
                            PageSettings.Margins.Top = Number(element, "Top", 1f);
                            PageSettings.Margins.Bottom = Number(element, "Bottom", 1f);
                            PageSettings.Margins.Left = Number(element, "Left", 1f);
                            PageSettings.Margins.Right = Number(element, "Right", 1f);
                            PageSettings.Gutter = Number(element, "Gutter", 0f);
                            break;
                        case "DataSource":
                            DataSource = new XMLDataSource { FileURL = element.GetAttribute("FileURL"), RecordsetPattern = element.GetAttribute("RecordsetPattern") };
                            break;
                        default:
                            var section = element.Name == "Detail" ? new Detail() : new Section();
                            section.Name = element.GetAttribute("Name");
                            section.Height = Number(element, "Height", 0f);
                            foreach (XmlElement control in element.ChildNodes.OfType<XmlElement>())
                                section.Controls.Add(MakeControl(control));
                            Sections.Add(section);
                            break;
                    }
                }
            }
            catch (ReportException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new ReportException("The layout cannot be read: " + e.Message, e);
            }
        }

        public void AddScriptReference(string path)
        {
            try
            {
                AssemblyName.GetAssemblyName(path);
            }
            catch (Exception e)
            {
                throw new ReportException(path + " is not a .NET assembly.", e);
            }

            scriptReferences.Add(path);
        }

        public void Run()
        {
            var document = new SectionDocument();
            var landscape = PageSettings.Orientation == PageOrientation.Landscape;
            var width = landscape ? PageSettings.PaperHeight : PageSettings.PaperWidth;
            var height = landscape ? PageSettings.PaperWidth : PageSettings.PaperHeight;
            var margins = PageSettings.Margins;
            Page page = null;
            float y = 0;

            foreach (var band in Render())
            {
                if (page == null || (y + band.Height > height - margins.Bottom && page.Items.Count > 0))
                {
                    page = new Page { Width = width, Height = height };
                    document.Pages.Add(page);
                    y = margins.Top;
                }

                // Mirrored margins put the gutter on the binding side: left on odd pages, right
                // on even ones.
                var evenPage = PageSettings.MirrorMargins && document.Pages.Count % 2 == 0;
                var x = evenPage ? margins.Right : margins.Left + PageSettings.Gutter;
                foreach (var item in band.Items)
                    page.Items.Add(item.MovedBy(x, y));
                y += band.Height;
            }

            if (document.Pages.Count == 0)
                document.Pages.Add(new Page { Width = width, Height = height });
            Document = document;
        }

        /// <summary>
        /// The report's output as bands, one for each printed section, each with its items placed
        /// from the band's top left corner.
        /// </summary>
        internal List<Band> Render()
        {
            var records = Records();
            var bands = new List<Band>();
            foreach (var section in Sections)
            {
                if (section is Detail detail)
                {
                    foreach (var record in records)
                    {
                        Bind(detail, record);
                        detail.RaiseFormat();
                        bands.Add(Place(detail));
                    }
                }
                else
                {
                    Bind(section, records.FirstOrDefault());
                    bands.Add(Place(section));
                }
            }

            return bands;
        }

        private List<XmlNode> Records()
        {
            var source = DataSource as XMLDataSource;
            if (source == null)
                return new List<XmlNode>();

            var data = new XmlDocument();
            using (var stream = File.OpenRead(source.FileURL))
                data.Load(stream);
            return data.SelectNodes(source.RecordsetPattern).Cast<XmlNode>().ToList();
        }

        private static void Bind(Section section, XmlNode record)
        {
            foreach (var textBox in section.Controls.OfType<TextBox>())
            {
                if (record != null && !string.IsNullOrEmpty(textBox.DataField))
                    textBox.Value = record.SelectSingleNode(textBox.DataField)?.InnerText;
            }
        }

        private static Band Place(Section section)
        {
            var band = new Band { Height = section.Height };
            foreach (var control in section.Controls.Where(c => c.Visible))
            {
                switch (control)
                {
                    case TextBox textBox:
                        band.Items.Add(new PageItem(control, textBox.Value?.ToString() ?? textBox.Text));
                        break;
                    case Label label:
                        band.Items.Add(new PageItem(control, label.Text));
                        break;
                    case Picture picture when picture.Image != null:
                        band.Items.Add(new PageItem(control, picture.Image));
                        break;
                    case SubReport subReport when subReport.Report != null:
                        var y = control.Top;
                        foreach (var inner in subReport.Report.Render())
                        {
                            band.Items.AddRange(inner.Items.Select(i => i.MovedBy(control.Left, y)));
                            y += inner.Height;
                        }

                        band.Height = Math.Max(band.Height, y);
                        break;
                }
            }

            return band;
        }

        private static ARControl MakeControl(XmlElement element)
        {
            ARControl control;
            switch (element.Name)
            {
                case "TextBox":
                    control = new TextBox { DataField = element.GetAttribute("DataField"), Text = element.GetAttribute("Text") };
                    break;
                case "Label":
                    control = new Label { Text = element.GetAttribute("Text") };
                    break;
                case "Picture":
                    control = new Picture();
                    break;
                case "SubReport":
                    control = new SubReport { ReportName = element.HasAttribute("ReportName") ? element.GetAttribute("ReportName") : null };
                    break;
                default:
                    throw new ReportException("Unknown control type " + element.Name + ".");
            }

            control.Name = element.GetAttribute("Name");
            control.Left = Number(element, "Left", 0f);
            control.Top = Number(element, "Top", 0f);
            control.Width = Number(element, "Width", 1f);
            control.Height = Number(element, "Height", 0.25f);
            control.Visible = element.GetAttribute("Visible") != "false";
            return control;
        }

        internal static float Number(XmlElement element, string name, float defaultValue)
        {
            return element.HasAttribute(name) ? float.Parse(element.GetAttribute(name), CultureInfo.InvariantCulture) : defaultValue;
        }
    }

    /// <summary>
    /// One printed section: its height and its items, placed from the band's top left corner.
    /// </summary>
    internal class Band
    {
        public float Height;

        public readonly List<PageItem> Items = new List<PageItem>();
    }
}

namespace GrapeCity.ActiveReports.Data
{
    public class XMLDataSource
    {
        public string FileURL { get; set; } = string.Empty;

        public string RecordsetPattern { get; set; } = string.Empty;
    }
}
