// Stand-in for ceTe.DynamicPDF (see Document.cs): line charts over an indexed x axis and a numeric
// y axis, with titles, labels, grid lines and markers, drawn with PDFsharp.
using System;
using System.Collections.Generic;
using System.Linq;
using ceTe.DynamicPDF.PageElements.Charting.Axes;
using ceTe.DynamicPDF.PageElements.Charting.Series;
using PdfSharp.Drawing;

namespace ceTe.DynamicPDF.PageElements.Charting
{
    public class Title
    {
        public Title(string text) : this(text, null, 0) { }

        public Title(string text, Font font, float fontSize)
        {
            Text = text;
            Font = font;
            FontSize = fontSize;
        }

        public string Text { get; set; }
        public Font Font { get; set; }
        public float FontSize { get; set; }
        public Align Align { get; set; }
    }

    public class Legend
    {
        public bool Visible { get; set; }
    }

    public enum MarkerShape { Square, Triangle, Circle, Diamond }

    public class Marker
    {
        private Marker(MarkerShape shape, float size) { Shape = shape; Size = size; }
        public MarkerShape Shape { get; private set; }
        public float Size { get; private set; }
        public static Marker GetSquare(float size) { return new Marker(MarkerShape.Square, size); }
        public static Marker GetTriangle(float size) { return new Marker(MarkerShape.Triangle, size); }
        public static Marker GetCircle(float size) { return new Marker(MarkerShape.Circle, size); }
        public static Marker GetDiamond(float size) { return new Marker(MarkerShape.Diamond, size); }

        internal void Draw(XGraphics g, XBrush brush, double x, double y)
        {
            double h = Size / 2;
            if (Shape == MarkerShape.Square) g.DrawRectangle(brush, x - h, y - h, Size, Size);
            else if (Shape == MarkerShape.Circle) g.DrawEllipse(brush, x - h, y - h, Size, Size);
            else if (Shape == MarkerShape.Triangle) g.DrawPolygon(brush, new[] { new XPoint(x, y - h), new XPoint(x + h, y + h), new XPoint(x - h, y + h) }, XFillMode.Winding);
            else g.DrawPolygon(brush, new[] { new XPoint(x, y - h), new XPoint(x + h, y), new XPoint(x, y + h), new XPoint(x - h, y) }, XFillMode.Winding);
        }
    }

    public abstract class SeriesBase
    {
        protected SeriesBase(string name, XAxis xAxis, YAxis yAxis) { Name = name; XAxis = xAxis; YAxis = yAxis; }
        public string Name { get; private set; }
        internal XAxis XAxis { get; private set; }
        internal YAxis YAxis { get; private set; }
    }

    /// <summary>The series of a plot area; adding one adds its axes to the plot area.</summary>
    public class SeriesList : List<SeriesBase>
    {
        private readonly PlotArea plotArea;
        internal SeriesList(PlotArea plotArea) { this.plotArea = plotArea; }

        public new void Add(SeriesBase series)
        {
            base.Add(series);
            if (series.XAxis != null && !plotArea.XAxes.Contains(series.XAxis)) plotArea.XAxes.Add(series.XAxis);
            if (series.YAxis != null && !plotArea.YAxes.Contains(series.YAxis)) plotArea.YAxes.Add(series.YAxis);
        }
    }

    public class PlotArea
    {
        internal PlotArea()
        {
            Series = new SeriesList(this);
            XAxes = new List<XAxis>();
            YAxes = new List<YAxis>();
        }

        public SeriesList Series { get; private set; }
        public List<XAxis> XAxes { get; private set; }
        public List<YAxis> YAxes { get; private set; }
    }

    public class Chart : PageElement
    {
        public Chart(float x, float y, float width, float height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
            PrimaryPlotArea = new PlotArea();
            HeaderTitles = new List<Title>();
            // The legend starts visible, but this stub's Draw never draws a legend, whereas
            // DynamicPDF shows a chart's visible legend naming its series.
            Legends = new List<Legend> { new Legend { Visible = true } };
        }

        public float Width { get; set; }
        public float Height { get; set; }
        public Font Font { get; set; }
        public float FontSize { get; set; }
        public PlotArea PrimaryPlotArea { get; private set; }
        public List<Title> HeaderTitles { get; private set; }
        public List<Legend> Legends { get; private set; }

        internal override float GetHeight(float width) { return Y + Height; }

        internal override void Draw(DrawContext context, float left, float top)
        {
            var g = context.Graphics;
            var face = Font ?? new Text.OpenTypeFont("calibri.ttf");
            float size = FontSize > 0 ? FontSize : 10;
            var font = face.ToXFont(size);
            var small = face.ToXFont(size * 0.8f);
            double x0 = left + X, y0 = top + Y, line = font.GetHeight();
            var pen = new XPen(XColors.DarkGray, 0.5);

            foreach (var title in HeaderTitles)
            {
                var titleFont = title.Font == null ? font : title.Font.ToXFont(title.FontSize);
                var align = title.Align == Align.Right ? TextAlign.Right : title.Align == Align.Center ? TextAlign.Center : TextAlign.Left;
                DynamicPDF.Font.DrawLines(g, new List<string> { title.Text }, titleFont, align, (float)x0, (float)y0, Width);
                y0 += line;
            }

            // Only the first IndexedXAxis, the first NumericYAxis and the IndexedLineSeries are
            // drawn; other axes and series types in the plot area are skipped here, while
            // DynamicPDF draws every series added to the plot area.
            var xAxis = PrimaryPlotArea.XAxes.OfType<IndexedXAxis>().FirstOrDefault();
            var yAxis = PrimaryPlotArea.YAxes.OfType<NumericYAxis>().FirstOrDefault();
            var series = PrimaryPlotArea.Series.OfType<IndexedLineSeries>().ToList();
            int count = series.Count == 0 ? 0 : series.Max(s => s.Values.Count);
            if (yAxis == null || count == 0) return;

            double labelWidth = yAxis.Labels.Select(l => g.MeasureString(l.Text, small).Width).DefaultIfEmpty(0).Max() + yAxis.LabelOffset;
            int xTitles = xAxis == null ? 0 : xAxis.Titles.Count;
            double plotLeft = x0 + labelWidth, plotTop = y0 + line / 2;
            double plotWidth = Width - labelWidth, plotHeight = top + Y + Height - plotTop - small.GetHeight() - xTitles * line;
            float min = yAxis.Min, max = yAxis.Max > yAxis.Min ? yAxis.Max : yAxis.Min + 1;
            float padding = xAxis == null ? 0 : xAxis.AxisPaddingInterval;
            Func<double, double> px = i => plotLeft + plotWidth * (i + padding) / Math.Max(1, count - 1 + 2 * padding);
            Func<double, double> py = v => plotTop + plotHeight * (1 - (v - min) / (max - min));

            if (yAxis.MajorGridLines != null && yAxis.MajorGridLines.Visible && yAxis.Interval > 0)
                for (float v = min; v <= max + 0.001f; v += yAxis.Interval)
                    g.DrawLine(new XPen(yAxis.MajorGridLines.Color.Value, yAxis.MajorGridLines.LineWidth), plotLeft, py(v), plotLeft + plotWidth, py(v));
            if (xAxis != null && xAxis.MinorGridLines != null && xAxis.MinorGridLines.Visible)
                for (int i = 0; i < count; i++)
                    g.DrawLine(new XPen(xAxis.MinorGridLines.Color.Value, xAxis.MinorGridLines.LineWidth), px(i), plotTop, px(i), plotTop + plotHeight);
            g.DrawRectangle(pen, plotLeft, plotTop, plotWidth, plotHeight);

            foreach (var label in yAxis.Labels)
                g.DrawString(label.Text, small, XBrushes.Black, plotLeft - yAxis.LabelOffset, py(label.Value), XStringFormats.CenterRight);
            if (xAxis != null)
            {
                foreach (var label in xAxis.Labels.Where(l => xAxis.Labels.Visible))
                    g.DrawString(label.Text, small, XBrushes.Black, px(label.Index), plotTop + plotHeight + xAxis.LabelOffset, XStringFormats.TopCenter);
                double titleTop = plotTop + plotHeight + xAxis.LabelOffset + small.GetHeight();
                foreach (var title in xAxis.Titles)
                {
                    g.DrawString(title.Text, font, XBrushes.Black, plotLeft + plotWidth / 2, titleTop, XStringFormats.TopCenter);
                    titleTop += line;
                }
            }

            foreach (var s in series)
            {
                var color = (s.Color ?? RgbColor.SteelBlue).Value;
                var points = s.Values.Select((v, i) => new XPoint(px(i), py(v))).ToArray();
                if (points.Length > 1)
                    g.DrawLines(new XPen(color, 1), points);
                if (s.Marker != null)
                    foreach (var point in points)
                        s.Marker.Draw(g, new XSolidBrush(color), point.X, point.Y);
            }
        }
    }
}

namespace ceTe.DynamicPDF.PageElements.Charting.Series
{
    public class IndexedLineSeries : SeriesBase
    {
        public IndexedLineSeries(string name, XAxis xAxis, YAxis yAxis) : base(name, xAxis, yAxis)
        {
            Values = new ValueList();
        }

        public ValueList Values { get; private set; }
        public Color Color { get; set; }
        public Marker Marker { get; set; }

        public class ValueList : List<float>
        {
            /// <summary>Adds the values, copied.</summary>
            public void Add(float[] values) { AddRange(values); }
        }
    }
}

namespace ceTe.DynamicPDF.PageElements.Charting.Axes
{
    public enum XAxisTitlePosition { Above, Below }
    public enum XAxisAnchorType { Bottom, ValueOnOppositeAxis }
    public enum YAxisAnchorType { Left, ValueOnOppositeAxis }

    public class TickMarks
    {
        public bool Visible { get; set; }
    }

    public class GridLines
    {
        protected GridLines(float lineWidth)
        {
            LineWidth = lineWidth;
            Visible = true;
            Color = RgbColor.DarkGray;
        }

        public float LineWidth { get; private set; }
        public bool Visible { get; set; }
        public Color Color { get; set; }
    }

    public class XAxisGridLines : GridLines { public XAxisGridLines(float lineWidth) : base(lineWidth) { } }
    public class YAxisGridLines : GridLines { public YAxisGridLines(float lineWidth) : base(lineWidth) { } }

    public class IndexedXAxisLabel
    {
        public IndexedXAxisLabel(string text, int index) { Text = text; Index = index; }
        public string Text { get; private set; }
        public int Index { get; private set; }
    }

    public class NumericYAxisLabel
    {
        public NumericYAxisLabel(string text, float value) { Text = text; Value = value; }
        public string Text { get; private set; }
        public float Value { get; private set; }
    }

    public class AxisLabels<T> : List<T>
    {
        /// <summary>
        /// Labels are never generated in this stub, so an axis shows only the labels added to it;
        /// DynamicPDF creates labels from the data when AutoLabels is true.
        /// </summary>
        public AxisLabels() { Visible = true; AutoLabels = true; }
        public bool Visible { get; set; }
        public bool AutoLabels { get; set; }
    }

    public abstract class Axis
    {
        protected Axis()
        {
            MajorTickMarks = new TickMarks { Visible = true };
            MinorTickMarks = new TickMarks();
            Titles = new List<Title>();
        }

        public Color LineColor { get; set; }
        public float LabelOffset { get; set; }
        public TickMarks MajorTickMarks { get; private set; }
        public TickMarks MinorTickMarks { get; private set; }
        public List<Title> Titles { get; private set; }
    }

    public abstract class XAxis : Axis
    {
        public XAxisTitlePosition TitlePosition { get; set; }
        public XAxisAnchorType AnchorType { get; set; }
        public XAxisGridLines MajorGridLines { get; set; }
        public XAxisGridLines MinorGridLines { get; set; }
    }

    public abstract class YAxis : Axis
    {
        public YAxisAnchorType AnchorType { get; set; }
        public YAxisGridLines MajorGridLines { get; set; }
    }

    public class IndexedXAxis : XAxis
    {
        public IndexedXAxis() { Labels = new AxisLabels<IndexedXAxisLabel>(); }
        public float AxisPaddingInterval { get; set; }
        public AxisLabels<IndexedXAxisLabel> Labels { get; private set; }
    }

    public class NumericYAxis : YAxis
    {
        public NumericYAxis() { Labels = new AxisLabels<NumericYAxisLabel>(); }
        public float Min { get; set; }
        public float Max { get; set; }
        public float Interval { get; set; }
        public AxisLabels<NumericYAxisLabel> Labels { get; private set; }
    }

    public class IndexedYAxis : YAxis
    {
        public IndexedYAxis() { Labels = new AxisLabels<NumericYAxisLabel>(); }
        public AxisLabels<NumericYAxisLabel> Labels { get; private set; }
    }
}
