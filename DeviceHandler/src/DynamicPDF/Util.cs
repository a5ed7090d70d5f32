/*
 * Converts table cell descriptions into DynamicPDF table cells, preparing text for right-to-left
 * output. CellInfo holds a cell's text or page element plus layout options, and CreateCell adds it
 * to a row, running text through Ligaturize. When the document is right-to-left, CreateCell swaps
 * left and right alignment and indents from the right.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

using ceTe.DynamicPDF;
using ceTe.DynamicPDF.PageElements;

namespace DeviceHandler.DynamicPDF
{
    internal static class TextUtil
    {
        internal const char LTR = '\u200E';
        internal const char RTL = '\u200F';
        /// <summary>
        /// The lazy match pairs each LTR mark with the nearest following RTL mark. Because the dot
        /// does not match a newline, a span that crosses a line is not reversed.
        /// </summary>
        private static readonly Regex ReverseRegex = new Regex("\u200E(.*?)\u200F");
        private static readonly Regex RemoveRegex = new Regex("([\u200E\u200F])");

        internal static string Ligaturize(this string text)
        {
            if (Originator.LangHandAss.LanguageTranslator.Language == "العربية")
            {
                text = ReverseRegex.Replace(text, (Match match) => Reverse(match.Groups[1].Value));
                StringBuilder converted = new StringBuilder();
                ArabicLigaturizer.Shape(text.ToCharArray(), converted, 0);
                return converted.ToString();
            }
            else
                return RemoveRegex.Replace(text, string.Empty);
        }

        /// <summary>
        /// Reverses UTF-16 char order.
        /// </summary>
        internal static string Reverse(this string text)
        {
            char[] charArray = text.ToCharArray();
            Array.Reverse(charArray);
            return new string(charArray);
        }
    }

    internal class CellInfo
    {
        public CellInfo() : this(string.Empty)
        {
        }

        public CellInfo(string text) : this(text, false)
        {
        }

        public CellInfo(string text, bool leftToRight)
        {
            Text = text;
            ColumnSpan = 1;
            RowSpan = 1;
            // NaN marks the indent as unset, so CreateCell leaves the cell's padding alone.
            Indent = float.NaN;
            LeftToRight = leftToRight;
        }

        /// <summary>
        /// Text is null here, so CreateCell must take the page-element branch.
        /// </summary>
        public CellInfo(ceTe.DynamicPDF.PageElement pageElement) : this(null, false)
        {
            PageElement = pageElement;
        }

        public string Text { get; private set; }
        public int ColumnSpan { get; set; }
        public int RowSpan { get; set; }
        public Font Font { get; set; }
        public float Indent { get; set; }
        public TextAlign? Align { get; set; }
        public bool LeftToRight { get; set; }
        public PageElement PageElement { get; set; }
        public float? Height { get; set; }

        internal Cell2 CreateCell(Row2 row)
        {
            Cell2 cell;
            if (PageElement == null)
                cell = row.Cells.Add(Text.Ligaturize());
            else
                cell = row.Cells.Add(PageElement);
            cell.ColumnSpan = ColumnSpan;
            cell.RowSpan = RowSpan;
            cell.Font = Font;
            if (Align.HasValue)
            {
                // In right-to-left output, Left and Right are swapped, and any other alignment
                // passes through unchanged.
                if (PDFContentGenerator.RightToLeft)
                {
                    // Reverse aligns
                    if (Align.Value == TextAlign.Left)
                        cell.Align = TextAlign.Right;
                    else if (Align.Value == TextAlign.Right)
                        cell.Align = TextAlign.Left;
                    else
                        cell.Align = Align;
                }
                else
                    cell.Align = Align;
            }
            // When this flag is false, the cell keeps its default direction.
            if (LeftToRight)
                cell.RightToLeft = false;
            if (!float.IsNaN(Indent))
            {
                // The indent goes on the side where reading starts.
                if (PDFContentGenerator.RightToLeft)
                    cell.Padding.Right = Indent;
                else
                    cell.Padding.Left = Indent;
            }
            return cell;
        }
    }
}
