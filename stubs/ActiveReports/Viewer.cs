// Stand-in for the reporting library (GrapeCity ActiveReports): the viewer control draws the
// document's pages one under another in a scrolling view, below its toolbar. The sidebar, the
// table of contents and the print settings only keep the values set on them.
using System;
using System.Drawing;
using System.Windows.Forms;
using GrapeCity.ActiveReports.Document;
using GrapeCity.Viewer.Common;
using GrapeCity.Viewer.Common.Model;

namespace GrapeCity.Viewer.Common
{
    [Flags]
    public enum PrintingSettings
    {
        ShowPrintDialog = 1,
        ShowPrintProgressDialog = 2,
        UsePrintingThread = 4,
        UseStandardDialog = 8
    }
}

namespace GrapeCity.Viewer.Common.Model
{
    public enum ViewType
    {
        Continuous
    }
}

namespace GrapeCity.ActiveReports.Viewer.Win
{
    public class Viewer : UserControl
    {
        private readonly PagesView pagesView = new PagesView { Dock = DockStyle.Fill };

        public Viewer()
        {
            Toolbar.ToolStrip.Dock = DockStyle.Top;
            Controls.Add(pagesView);
            Controls.Add(Toolbar.ToolStrip);
        }

        public SectionDocument Document
        {
            get => pagesView.Document;
            set => pagesView.Document = value;
        }

        public ViewerToolbar Toolbar { get; } = new ViewerToolbar();

        public ViewerSidebar Sidebar { get; } = new ViewerSidebar();

        public SidebarPanel TableOfContents { get; } = new SidebarPanel();

        public bool AnnotationDropDownVisible { get; set; }

        /// <summary>
        /// Only stored in this stub; setting CurrentPage on the library's viewer moves the view to
        /// that page.
        /// </summary>
        public int CurrentPage { get; set; }

        public int PreviewPages { get; set; }

        /// <summary>
        /// Only stored here, because this stub never prints; the library's viewer applies these
        /// flags when it prints.
        /// </summary>
        public PrintingSettings PrintingSettings { get; set; }

        public ViewType ViewType { get; set; }

        private class PagesView : Panel
        {
            private const float PixelsPerInch = 96f;
            private const int Gap = 10;
            private SectionDocument document;

            public PagesView()
            {
                AutoScroll = true;
                DoubleBuffered = true;
                BackColor = SystemColors.ControlDark;
            }

            public SectionDocument Document
            {
                get => document;
                set
                {
                    document = value;
                    var size = new Size(0, Gap);
                    foreach (var page in document?.Pages ?? new System.Collections.Generic.List<Page>())
                        size = new Size(Math.Max(size.Width, (int)(page.Width * PixelsPerInch) + 2 * Gap), size.Height + (int)(page.Height * PixelsPerInch) + Gap);
                    AutoScrollMinSize = size;
                    Invalidate();
                }
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                base.OnPaint(e);
                if (document == null)
                    return;

                float y = Gap + AutoScrollPosition.Y;
                foreach (var page in document.Pages)
                {
                    var state = e.Graphics.Save();
                    e.Graphics.TranslateTransform(Gap + AutoScrollPosition.X, y);
                    page.Draw(e.Graphics, PixelsPerInch);
                    e.Graphics.Restore(state);
                    y += page.Height * PixelsPerInch + Gap;
                }
            }
        }
    }

    public class ViewerToolbar
    {
        public ToolStrip ToolStrip { get; } = new ToolStrip();
    }

    public class ViewerSidebar
    {
        public int Width { get; set; }

        public SidebarPanel ParametersPanel { get; } = new SidebarPanel();

        public SidebarPanel SearchPanel { get; } = new SidebarPanel();

        public SidebarPanel ThumbnailsPanel { get; } = new SidebarPanel();

        public SidebarPanel TocPanel { get; } = new SidebarPanel();
    }

    public class SidebarPanel
    {
        public ContextMenu ContextMenu { get; set; }

        public int Width { get; set; }

        public double Zoom { get; set; }

        public bool Expanded { get; set; }

        public string Text { get; set; }
    }
}
