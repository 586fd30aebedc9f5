namespace ActiveReports_Viewer.Classes
{
    /// <summary>
    /// The formats a report window saves to.
    /// </summary>
    public enum ExportType
    {
        SectionDocument,
        Pdf,
        Html,
        Rtf,
        Text,
        Image,
        Xls
    }
}
