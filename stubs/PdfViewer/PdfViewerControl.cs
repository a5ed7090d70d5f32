// Stand-in for DevExpress's commercial WPF viewer (DevExpress.Xpf.PdfViewer.PdfViewerControl), which
// ITS Lite uses only to print, and so for the printer this machine lacks. Printing writes the
// document to a new numbered .pdf file in <temp>/ITSLite-printer/<printer name>/.
using System.Drawing.Printing;
using System.IO;

namespace DevExpress.Xpf.PdfViewer
{
    public class PdfViewerControl
    {
        /// <summary>The document: a stream of the PDF.</summary>
        public object DocumentSource { get; set; }

        public void Print(PrinterSettings printerSettings, bool showPrintDialog)
        {
            string name = string.IsNullOrEmpty(printerSettings.PrinterName) ? "default" : printerSettings.PrinterName;
            string folder = Path.Combine(Path.GetTempPath(), "ITSLite-printer", name);
            Directory.CreateDirectory(folder);
            using (var output = new MemoryStream())
            {
                ((Stream)DocumentSource).CopyTo(output);
                lock (typeof(PdfViewerControl))
                {
                    int number = Directory.GetFiles(folder, "*.pdf").Length + 1;
                    File.WriteAllBytes(Path.Combine(folder, number.ToString("D4") + ".pdf"), output.ToArray());
                }
            }
        }
    }
}
