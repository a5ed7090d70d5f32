// Stand-in for ceTe.DynamicPDF (see Document.cs): a font loaded from its file.
using System;
using System.IO;
using System.Linq;
using PdfSharp.WPFonts;

namespace ceTe.DynamicPDF.Text
{
    /// <summary>
    /// Loads the named font file from the system's font folders. Where the file isn't there (a
    /// Windows font on another system), the Segoe WP face that PDFsharp ships stands in, bold for a
    /// bold file name ("calibrib", "arialbd"), so a report never fails for a missing font.
    /// </summary>
    public class OpenTypeFont : Font
    {
        private static readonly string[] FontFolders =
        {
            Environment.GetFolderPath(Environment.SpecialFolder.Fonts),
            Path.Combine(Environment.GetEnvironmentVariable("WINDIR") ?? "C:\\Windows", "Fonts"),
            "/usr/share/fonts", "/usr/local/share/fonts"
        };

        private readonly string faceName;

        public OpenTypeFont(string fileName)
        {
            faceName = fileName;
            var file = FontFolders.Where(x => !string.IsNullOrEmpty(x) && Directory.Exists(x))
                .SelectMany(x => Directory.EnumerateFiles(x, "*", SearchOption.AllDirectories))
                .FirstOrDefault(x => string.Equals(Path.GetFileName(x), fileName, StringComparison.OrdinalIgnoreCase));
            string name = Path.GetFileNameWithoutExtension(fileName).ToLowerInvariant();
            bool bold = name.EndsWith("b") || name.EndsWith("bd");
            FontFiles.Register(faceName, file != null ? File.ReadAllBytes(file) : bold ? FontDataHelper.SegoeWPBold : FontDataHelper.SegoeWP);
        }

        internal override string FaceName { get { return faceName; } }
    }
}
