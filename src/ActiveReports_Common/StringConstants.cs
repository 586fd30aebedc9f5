namespace ActiveReports_Common
{
    /// <summary>
    /// The viewer's title and the filters of its file dialogs.
    /// </summary>
    public static class StringConstants
    {
        public const string TitleViewer = "Dorriria Report Viewer";

        public const string Docs = "Reports and documents (*.rpx;*.rdf)|*.rpx;*.rdf";

        public const string Xml = "XML data (*.xml)|*.xml";

        public const string Rpx = "Report layouts (*.rpx)|*.rpx";

        public const string Rdf = "Report documents (*.rdf)|*.rdf";

        public const string Pdf = "PDF files (*.pdf)|*.pdf";

        public const string Html = "HTML files (*.htm)|*.htm";

        public const string Rtf = "Rich text files (*.rtf)|*.rtf";

        public const string Txt = "Text files (*.txt)|*.txt";

        public const string Tiff = "TIFF images (*.tif)|*.tif";

        public const string Xls = "Excel files (*.xls)|*.xls";
    }
}
