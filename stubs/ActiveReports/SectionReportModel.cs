// Stand-in for the reporting library (GrapeCity ActiveReports): the sections and controls of a
// layout, with the members that the viewer reads and sets.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GrapeCity.ActiveReports.SectionReportModel
{
    public class Section
    {
        public string Name { get; set; }

        public float Height { get; set; }

        public ControlCollection Controls { get; } = new ControlCollection();
    }

    public class Detail : Section
    {
        /// <summary>
        /// Raised for each record once its text boxes hold the record's values, before the row is
        /// placed; the sender is the Detail.
        /// </summary>
        public event EventHandler Format;

        internal void RaiseFormat()
        {
            Format?.Invoke(this, EventArgs.Empty);
        }
    }

    public class SectionCollection : List<Section>
    {
        /// <summary>
        /// The section of that name, or null.
        /// </summary>
        public Section this[string name] => this.FirstOrDefault(s => s.Name == name);
    }

    public class ControlCollection : List<ARControl>
    {
        /// <summary>
        /// The control of that name, or null.
        /// </summary>
        public ARControl this[string name] => this.FirstOrDefault(c => c.Name == name);
    }

    public abstract class ARControl
    {
        public string Name { get; set; }

        public float Left { get; set; }

        public float Top { get; set; }

        public float Width { get; set; }

        public float Height { get; set; }

        public bool Visible { get; set; } = true;
    }

    public class TextBox : ARControl
    {
        public string DataField { get; set; }

        public string Text { get; set; }

        public object Value { get; set; }
    }

    public class Label : ARControl
    {
        public string Text { get; set; }
    }

    public class Picture : ARControl
    {
        public System.Drawing.Image Image { get; set; }
    }

    public class SubReport : ARControl
    {
        public string ReportName { get; set; }

        public SectionReport Report { get; set; }
    }
}
