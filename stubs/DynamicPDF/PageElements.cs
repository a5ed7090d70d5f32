// Stand-in for ceTe.DynamicPDF (see Document.cs): text, lines, images, anchored groups, page
// numbers and tables that flow over pages (GetOverflowRows), drawn with PDFsharp.
using System;
using System.Collections.Generic;
using System.Linq;
using PdfSharp.Drawing;

namespace ceTe.DynamicPDF.PageElements
{
    /// <summary>
    /// Page elements that keep their own position and are drawn with PDFsharp at that position,
    /// shifted by the left and top passed to Draw, while GetHeight reports how far down each one
    /// reaches. Table2 takes each cell's font, size, alignment and padding from the cell, then the
    /// row, then the column, then the table. It measures rows from wrapped text, draws only the
    /// rows that fit into Height, and hands the rest on through GetOverflowRows.
    /// </summary>
    public class TextArea : PageElement
    {
        public TextArea(string text, float x, float y, float width, float height, Font font, float fontSize)
        {
            Text = text;
            X = x;
            Y = y;
            Width = width;
            Height = height;
            Font = font;
            FontSize = fontSize;
        }

        public string Text { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public Font Font { get; set; }
        public float FontSize { get; set; }
        public TextAlign Align { get; set; }
        public bool RightToLeft { get; set; }

        protected virtual string GetText(DrawContext context) { return Text; }

        public float GetRequiredHeight()
        {
            var font = Font.ToXFont(FontSize);
            return (float)(Font.Wrap(Text, font, Width).Count * font.GetHeight());
        }

        /// <summary>Width of the text of one wrapped line.</summary>
        public float GetLineTextWidth(int line)
        {
            var font = Font.ToXFont(FontSize);
            return (float)DynamicPDF.Font.Width(Font.Wrap(Text, font, Width)[line], font);
        }

        internal override float GetHeight(float width) { return Height; }

        internal override void Draw(DrawContext context, float left, float top)
        {
            var font = Font.ToXFont(FontSize);
            // Justify is drawn here as plain left alignment, or right alignment for right-to-left
            // text. DynamicPDF instead stretches justified lines to the full width.
            var align = Align == TextAlign.Justify ? (RightToLeft ? TextAlign.Right : TextAlign.Left) : Align;
            Font.DrawLines(context.Graphics, Font.Wrap(GetText(context), font, Width), font, align, left + X, top + Y, Width);
        }
    }

    /// <summary>A text in which %%CP%% becomes the number of the page it is drawn on.</summary>
    public class PageNumberingLabel : TextArea
    {
        public PageNumberingLabel(string text, float x, float y, float width, float height, Font font, float fontSize)
            : base(text, x, y, width, height, font, fontSize)
        {
        }

        protected override string GetText(DrawContext context)
        {
            // Only the %%CP%% token is replaced in this stub. DynamicPDF also fills in other
            // tokens, such as %%TP%% for the total page count.
            return Text.Replace("%%CP%%", context.PageNumber.ToString());
        }
    }

    public class Line : PageElement
    {
        private readonly float x2, y2;

        public Line(float x1, float y1, float x2, float y2) : this(x1, y1, x2, y2, 1f) { }

        public Line(float x1, float y1, float x2, float y2, float width)
        {
            X = x1;
            Y = y1;
            this.x2 = x2;
            this.y2 = y2;
            Width = width;
        }

        /// <summary>The line's thickness.</summary>
        public float Width { get; set; }

        internal override float GetHeight(float width) { return Math.Max(Y, y2) + Width; }

        internal override void Draw(DrawContext context, float left, float top)
        {
            context.Graphics.DrawLine(new XPen(XColors.Black, Width), left + X, top + Y, left + x2, top + y2);
        }
    }

    public class Image : PageElement
    {
        private readonly XImage image;

        public Image(string path, float x, float y)
        {
            image = XImage.FromFile(path);
            X = x;
            Y = y;
            Width = (float)image.PointWidth;
            Height = (float)image.PointHeight;
        }

        public float Width { get; private set; }
        public float Height { get; private set; }

        /// <summary>Scales the image, keeping its proportions, to fit into width and height.</summary>
        public void SetBounds(float width, float height)
        {
            float scale = Math.Min(width / Width, height / Height);
            Width *= scale;
            Height *= scale;
        }

        internal override float GetHeight(float width) { return Y + Height; }

        internal override void Draw(DrawContext context, float left, float top)
        {
            context.Graphics.DrawImage(image, left + X, top + Y, Width, Height);
        }
    }

    /// <summary>A group placed by Align/VAlign against the page body, or the whole page with AnchorTo.PageMargins.</summary>
    public class AnchorGroup : PageElement
    {
        private readonly List<PageElement> items = new List<PageElement>();
        private readonly Align align;
        private readonly VAlign vAlign;

        public AnchorGroup(float width, float height, Align align, VAlign vAlign)
        {
            Width = width;
            Height = height;
            this.align = align;
            this.vAlign = vAlign;
        }

        public float Width { get; set; }
        public float Height { get; set; }
        public AnchorTo AnchorTo { get; set; }

        public void Add(PageElement element) { items.Add(element); }

        internal override float GetHeight(float width) { return Height; }

        internal override void Draw(DrawContext context, float left, float top)
        {
            var d = context.Dimensions;
            bool page = AnchorTo == AnchorTo.PageMargins;
            float areaLeft = page ? 0 : d.LeftMargin, areaTop = page ? 0 : d.TopMargin;
            float areaWidth = page ? d.Width : d.Body.Width, areaHeight = page ? d.Height : d.Body.Height;
            float x = areaLeft + (align == Align.Left ? 0 : align == Align.Center ? (areaWidth - Width) / 2 : areaWidth - Width);
            float y = areaTop + (vAlign == VAlign.Top ? 0 : vAlign == VAlign.Center ? (areaHeight - Height) / 2 : areaHeight - Height);
            foreach (var item in items)
                item.Draw(context, x + X, y + Y);
        }
    }

    public class Padding
    {
        public float? Left { get; set; }
        public float? Right { get; set; }
        public float? Top { get; set; }
        public float? Bottom { get; set; }

        /// <summary>Sets all four sides.</summary>
        public float Value { set { Left = Right = Top = Bottom = value; } }
    }

    public class Border
    {
        public LineStyle? LineStyle { get; set; }
        public float? Width { get; set; }

        internal bool Visible { get { return LineStyle != DynamicPDF.LineStyle.None && Width.GetValueOrDefault(1) > 0; } }
    }

    /// <summary>The defaults of a table's, column's or row's cells; a cell's own value comes first.</summary>
    public class CellDefault
    {
        public CellDefault()
        {
            Padding = new Padding();
            Border = new Border();
        }

        public Font Font { get; set; }
        public float? FontSize { get; set; }
        public TextAlign? Align { get; set; }
        public bool? RightToLeft { get; set; }
        public Padding Padding { get; private set; }
        public Border Border { get; private set; }
    }

    public class Column2
    {
        internal Column2(float width) { Width = width; CellDefault = new CellDefault(); }
        public float Width { get; private set; }
        public CellDefault CellDefault { get; private set; }
    }

    public class Column2List : List<Column2>
    {
        public new Column2 Add(float width)
        {
            var column = new Column2(width);
            base.Add(column);
            return column;
        }
    }

    public class Cell2 : CellDefault
    {
        internal Cell2(string text, PageElement element)
        {
            Text = text;
            Element = element;
            ColumnSpan = 1;
            RowSpan = 1;
        }

        public string Text { get; set; }
        public PageElement Element { get; set; }
        public int ColumnSpan { get; set; }
        public int RowSpan { get; set; }
    }

    public class Cell2List : List<Cell2>
    {
        public Cell2 Add(string text) { var cell = new Cell2(text, null); base.Add(cell); return cell; }
        public Cell2 Add(PageElement element) { var cell = new Cell2(null, element); base.Add(cell); return cell; }
    }

    public class Row2
    {
        internal Row2() { Cells = new Cell2List(); CellDefault = new CellDefault(); }
        public Cell2List Cells { get; private set; }
        public CellDefault CellDefault { get; private set; }

        /// <summary>The row's least height; its cells may make it taller.</summary>
        public float? Height { get; set; }
    }

    public class Row2List : List<Row2>
    {
        public Row2 Add() { var row = new Row2(); base.Add(row); return row; }
    }

    /// <summary>
    /// A table of rows and columns. Height is the room it has: the rows that don't fit into it are
    /// not drawn, and GetOverflowRows hands them on as a new table. A chart in a cell is drawn from
    /// the cell's top without making its row taller, beside the rows below it.
    /// </summary>
    public class Table2 : PageElement
    {
        public Table2(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
            Columns = new Column2List();
            Rows = new Row2List();
            CellDefault = new CellDefault();
            Border = new Border();
        }

        public float Width { get; set; }
        public float Height { get; set; }
        public float CellSpacing { get; set; }
        public Column2List Columns { get; private set; }
        public Row2List Rows { get; private set; }
        public CellDefault CellDefault { get; private set; }
        public Border Border { get; private set; }

        private T Pick<T>(Cell2 cell, Row2 row, Column2 column, Func<CellDefault, T?> get, T fallback) where T : struct
        {
            return get(cell) ?? get(row.CellDefault) ?? (column == null ? null : get(column.CellDefault)) ?? get(CellDefault) ?? fallback;
        }

        /// <summary>Each cell with its row, first column and width, columns taken by row spans skipped.</summary>
        private IEnumerable<Tuple<Cell2, int, int, float>> Layout()
        {
            var taken = new int[Columns.Count + 1];
            for (int r = 0; r < Rows.Count; r++)
            {
                int c = 0;
                foreach (var cell in Rows[r].Cells)
                {
                    while (c < Columns.Count && taken[c] > 0) c++;
                    int span = Math.Max(1, Math.Min(cell.ColumnSpan, Columns.Count - c));
                    float width = Columns.Skip(c).Take(span).Sum(x => x.Width);
                    yield return Tuple.Create(cell, r, c, width);
                    for (int i = c; i < c + span && i < taken.Length; i++) taken[i] = cell.RowSpan;
                    c += span;
                }
                for (int i = 0; i < taken.Length; i++) if (taken[i] > 0) taken[i]--;
            }
        }

        private XFont CellFont(Cell2 cell, Row2 row, Column2 column)
        {
            var font = cell.Font ?? row.CellDefault.Font ?? (column == null ? null : column.CellDefault.Font) ?? CellDefault.Font;
            float size = Pick(cell, row, column, x => x.FontSize, 12f);
            return font == null ? new XFont(DefaultFace(), size) : font.ToXFont(size);
        }

        private static Font defaultFont;

        private static string DefaultFace()
        {
            return (defaultFont ?? (defaultFont = new Text.OpenTypeFont("calibri.ttf"))).FaceName;
        }

        private float[] RowHeights()
        {
            var heights = Rows.Select(x => x.Height ?? 0f).ToArray();
            foreach (var item in Layout())
            {
                var cell = item.Item1;
                var row = Rows[item.Item2];
                var column = item.Item3 < Columns.Count ? Columns[item.Item3] : null;
                if (cell.RowSpan > 1 || cell.Element is Charting.Chart) continue;
                float top = Pick(cell, row, column, x => x.Padding.Top, 0f), bottom = Pick(cell, row, column, x => x.Padding.Bottom, 0f);
                float inner = item.Item4 - Pick(cell, row, column, x => x.Padding.Left, 0f) - Pick(cell, row, column, x => x.Padding.Right, 0f);
                float content;
                if (cell.Element != null)
                    content = cell.Element.GetHeight(inner);
                else
                {
                    var font = CellFont(cell, row, column);
                    content = (float)(Font.Wrap(cell.Text, font, inner).Count * font.GetHeight());
                }
                heights[item.Item2] = Math.Max(heights[item.Item2], top + content + bottom);
            }
            return heights;
        }

        /// <summary>The height that all rows need.</summary>
        public float GetRequiredHeight()
        {
            return RowHeights().Sum();
        }

        /// <summary>How many rows fit into Height; at least one where the next piece would get no more room.</summary>
        private int FittingRows(float nextHeight)
        {
            var heights = RowHeights();
            int count = 0;
            float used = 0;
            while (count < heights.Length && used + heights[count] <= Height + 0.01f)
                used += heights[count++];
            return count == 0 && heights.Length > 0 && nextHeight <= Height ? 1 : count;
        }

        internal override float GetHeight(float width) { return Height > 0 ? Height : GetRequiredHeight(); }

        public Table2 GetOverflowRows() { return GetOverflowRows(X, Y, Width, Height); }

        /// <summary>A table of the rows that don't fit into Height, placed at the given bounds, or null when all fit.</summary>
        public Table2 GetOverflowRows(float x, float y, float width, float height)
        {
            int fit = FittingRows(height);
            if (fit >= Rows.Count) return null;
            var rest = new Table2(x, y, width, height) { CellSpacing = CellSpacing };
            rest.Columns.AddRange(Columns);
            rest.Rows.AddRange(Rows.Skip(fit));
            rest.CellDefault = CellDefault;
            rest.Border = Border;
            return rest;
        }

        internal override void Draw(DrawContext context, float left, float top)
        {
            var g = context.Graphics;
            var heights = RowHeights();
            int fit = FittingRows(float.MaxValue);
            float x0 = left + X, y0 = top + Y;
            foreach (var item in Layout().Where(i => i.Item2 < fit))
            {
                var cell = item.Item1;
                var row = Rows[item.Item2];
                var column = item.Item3 < Columns.Count ? Columns[item.Item3] : null;
                float cx = x0 + Columns.Take(item.Item3).Sum(c => c.Width);
                float cy = y0 + heights.Take(item.Item2).Sum();
                float ch = heights.Skip(item.Item2).Take(Math.Max(1, cell.RowSpan)).Sum();
                float padLeft = Pick(cell, row, column, c => c.Padding.Left, 0f), padTop = Pick(cell, row, column, c => c.Padding.Top, 0f);
                float inner = item.Item4 - padLeft - Pick(cell, row, column, c => c.Padding.Right, 0f);
                if (cell.Element != null)
                    cell.Element.Draw(context, cx + padLeft, cy + padTop);
                else
                {
                    var font = CellFont(cell, row, column);
                    var align = Pick(cell, row, column, c => c.Align, TextAlign.Left);
                    // As in TextArea, Justify becomes left or right alignment here instead of
                    // being stretched to the width as in DynamicPDF.
                    if (align == TextAlign.Justify)
                        align = Pick(cell, row, column, c => c.RightToLeft, false) ? TextAlign.Right : TextAlign.Left;
                    Font.DrawLines(g, Font.Wrap(cell.Text, font, inner), font, align, cx + padLeft, cy + padTop, inner);
                }
                var border = cell.Border.LineStyle.HasValue ? cell.Border : CellDefault.Border;
                if (border.Visible)
                    g.DrawRectangle(new XPen(XColors.Black, border.Width ?? 1), cx, cy, item.Item4, ch);
            }
            if (Border.Visible)
                g.DrawRectangle(new XPen(XColors.Black, Border.Width ?? 1), x0, y0, Width, heights.Take(fit).Sum());
        }
    }
}
