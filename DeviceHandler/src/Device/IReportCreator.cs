using ceTe.DynamicPDF;
using MultiLanguage;

namespace DeviceHandler.Device
{
    /// <summary>
    /// Creates and saves the PDF and text reports of a device
    /// </summary>
    public interface IReportCreator
    {
        /// <summary>
        /// Passed to FileSaver when saving both PDF and text reports.
        /// </summary>
        TextMode DocTextMode { get; set; }

        /// <summary>
        /// Renders bytes into returnContainer.PdfDocument only when PrintDoc is set.
        /// </summary>
        Document CreatePDFDocument(string source, ValueContainer returnContainer);

        void SavePDFDocumentToFile(string source, string filePath, Document doc);

        /// <summary>
        /// source is passed by reference because content generators may rewrite it.
        /// </summary>
        string CreateTextDocument(ref string source);

        void SaveTextDocumentToFile(string source, string filePath, string content);
    }
}
