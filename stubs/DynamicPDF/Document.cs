// Stand-in for ceTe.DynamicPDF, a commercial PDF generator that no registry here serves.
// A small working replacement written from DeviceHandler's calls only: documents, pages, templates,
// page sizes, fonts and colours, drawn with PDFsharp (MIT).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

namespace ceTe.DynamicPDF
{
    public enum PageSize { A4, Letter }
    public enum PageZoom { Retain, FullPage, FitWidth }
    public enum TextAlign { Left, Center, Right, Justify }
    public enum Align { Left, Center, Right }
    public enum VAlign { Top, Center, Bottom }
    public enum AnchorTo { Body, PageMargins }
    public enum LineStyle { Solid, None }

    /// <summary>What a page element gets while it is drawn: the graphics and the page's number.</summary>
    public class DrawContext
    {
        internal XGraphics Graphics;
        internal int PageNumber;
        internal PageDimensions Dimensions;
    }

    public abstract class PageElement
    {
        public float X { get; set; }
        public float Y { get; set; }

        /// <summary>Height the element takes in a table cell of the given width.</summary>
        internal abstract float GetHeight(float width);

        /// <summary>Draws the element with its own X/Y taken from the given origin (points, y downwards).</summary>
        internal abstract void Draw(DrawContext context, float left, float top);
    }

    public class Group
    {
        internal readonly List<PageElement> Items = new List<PageElement>();
        public void Add(PageElement element) { Items.Add(element); }
    }

    public class Color
    {
        internal XColor Value { get; private set; }
        protected Color(XColor value) { Value = value; }
    }

    public class RgbColor : Color
    {
        public RgbColor(byte red, byte green, byte blue) : base(XColor.FromArgb(red, green, blue)) { }
        public static RgbColor Black { get { return new RgbColor(0, 0, 0); } }
        public static RgbColor DarkGray { get { return new RgbColor(169, 169, 169); } }
        public static RgbColor SteelBlue { get { return new RgbColor(70, 130, 180); } }
        public static RgbColor Brown { get { return new RgbColor(165, 42, 42); } }
        public static RgbColor Orange { get { return new RgbColor(255, 165, 0); } }
        public static RgbColor Red { get { return new RgbColor(255, 0, 0); } }
    }

    /// <summary>A font face; OpenTypeFont (ceTe.DynamicPDF.Text) loads one from a font file.</summary>
    public abstract class Font
    {
        internal abstract string FaceName { get; }

        internal XFont ToXFont(float size)
        {
            return new XFont(FaceName, size <= 0 ? 12 : size);
        }

        private static readonly XGraphics Measure = XGraphics.CreateMeasureContext(new XSize(2000, 2000), XGraphicsUnit.Point, XPageDirection.Downwards);

        /// <summary>Width of a text; the measuring context is shared by the threads that make reports.</summary>
        internal static double Width(string text, XFont font)
        {
            lock (Measure) return Measure.MeasureString(text, font).Width;
        }

        /// <summary>Splits text into the lines that fit into width (words are not broken).</summary>
        internal static List<string> Wrap(string text, XFont font, float width)
        {
            var lines = new List<string>();
            foreach (var paragraph in (text ?? string.Empty).Replace("\r", "").Split('\n'))
            {
                string line = null;
                foreach (var word in paragraph.Split(' '))
                {
                    string candidate = line == null ? word : line + " " + word;
                    if (line != null && Width(candidate, font) > width)
                    {
                        lines.Add(line);
                        line = word;
                    }
                    else
                        line = candidate;
                }
                lines.Add(line ?? string.Empty);
            }
            return lines;
        }

        internal static void DrawLines(XGraphics g, List<string> lines, XFont font, TextAlign align, float left, float top, float width)
        {
            double lineHeight = font.GetHeight();
            for (int i = 0; i < lines.Count; i++)
            {
                double x = left;
                double lineWidth = g.MeasureString(lines[i], font).Width;
                if (align == TextAlign.Right) x = left + width - lineWidth;
                else if (align == TextAlign.Center) x = left + (width - lineWidth) / 2;
                g.DrawString(lines[i], font, XBrushes.Black, x, top + i * lineHeight, XStringFormats.TopLeft);
            }
        }
    }

    /// <summary>Hands PDFsharp the bytes of each font that an OpenTypeFont loaded or stood in for.</summary>
    internal class FontFiles : IFontResolver
    {
        internal static readonly Dictionary<string, byte[]> Faces = new Dictionary<string, byte[]>(StringComparer.OrdinalIgnoreCase);

        static FontFiles()
        {
            GlobalFontSettings.FontResolver = new FontFiles();
        }

        internal static void Register(string faceName, byte[] data)
        {
            lock (Faces) Faces[faceName] = data;
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return new FontResolverInfo(familyName);
        }

        public byte[] GetFont(string faceName)
        {
            lock (Faces) return Faces[faceName];
        }
    }

    public class PageDimensions
    {
        public PageDimensions(float width, float height)
        {
            Width = width;
            Height = height;
        }

        public float Width { get; private set; }
        public float Height { get; private set; }
        public float TopMargin { get; set; }
        public float BottomMargin { get; set; }
        public float LeftMargin { get; set; }
        public float RightMargin { get; set; }

        public void SetMargins(float margin)
        {
            TopMargin = BottomMargin = LeftMargin = RightMargin = margin;
        }

        public BodyArea Body { get { return new BodyArea(Width - LeftMargin - RightMargin, Height - TopMargin - BottomMargin); } }

        public class BodyArea
        {
            internal BodyArea(float width, float height) { Width = width; Height = height; }
            public float Width { get; private set; }
            public float Height { get; private set; }
        }
    }

    public class Page
    {
        public Page(PageSize size) : this(size == PageSize.A4 ? new PageDimensions(595, 842) : new PageDimensions(612, 792))
        {
        }

        public Page(PageDimensions dimensions)
        {
            Dimensions = dimensions;
            Elements = new Group();
        }

        public PageDimensions Dimensions { get; private set; }
        public Group Elements { get; private set; }
    }

    /// <summary>Elements drawn on every page of the document.</summary>
    public class Template
    {
        public Template() { Elements = new Group(); }
        public Group Elements { get; private set; }
    }

    public class Document
    {
        public Document() { Pages = new List<Page>(); }

        public List<Page> Pages { get; private set; }
        public Template Template { get; set; }
        public string Title { get; set; }
        public string Author { get; set; }
        public string Creator { get; set; }
        public PageZoom InitialPageZoom { get; set; }

        /// <summary>Draws the document and returns the PDF file's bytes.</summary>
        public byte[] Draw()
        {
            using (var pdf = new PdfDocument())
            {
                pdf.Info.Title = Title ?? string.Empty;
                pdf.Info.Author = Author ?? string.Empty;
                pdf.Info.Creator = Creator ?? string.Empty;
                // Only FullPage changes the file here, and it writes a /SinglePage page layout
                // rather than a zoom, while Retain and FitWidth are ignored; DynamicPDF sets the
                // viewer's opening zoom that the value names.
                if (InitialPageZoom == PageZoom.FullPage)
                    pdf.Internals.Catalog.Elements.SetName("/PageLayout", "/SinglePage");
                for (int i = 0; i < Pages.Count; i++)
                {
                    var dims = Pages[i].Dimensions;
                    var pdfPage = pdf.AddPage();
                    pdfPage.Width = XUnit.FromPoint(dims.Width);
                    pdfPage.Height = XUnit.FromPoint(dims.Height);
                    using (var g = XGraphics.FromPdfPage(pdfPage))
                    {
                        var context = new DrawContext { Graphics = g, PageNumber = i + 1, Dimensions = dims };
                        var elements = (Template == null ? Enumerable.Empty<PageElement>() : Template.Elements.Items).Concat(Pages[i].Elements.Items);
                        foreach (var element in elements)
                            element.Draw(context, dims.LeftMargin, dims.TopMargin);
                    }
                }
                using (var stream = new MemoryStream())
                {
                    pdf.Save(stream, false);
                    return stream.ToArray();
                }
            }
        }

        /// <summary>Draws the document into the file at path.</summary>
        public void Draw(string path)
        {
            File.WriteAllBytes(path, Draw());
        }
    }
}
