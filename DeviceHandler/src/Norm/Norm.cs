/*
 * Builds report sections for one test standard as PDF pieces (tables and charts from DynamicPDF)
 * and as plain text, reading named fields from a source string through ValueFinder. Most hooks are
 * empty virtual methods or return null, so a subclass overrides only the sections its standard
 * needs. The measurement-then-calibration order is fixed in AddMeasurementCalibration and
 * AddMeasurementCalibrationTxt. ChartCalib styles a chart that already holds its series, taking
 * the y-axis range and step from the subclass's YAxisCalib and GetMajorTick.
 */
using System;
using System.Linq;
using ceTe.DynamicPDF;
using ceTe.DynamicPDF.PageElements;
using ceTe.DynamicPDF.PageElements.Charting;
using ceTe.DynamicPDF.PageElements.Charting.Axes;
using ceTe.DynamicPDF.PageElements.Charting.Series;
using DeviceHandler.DynamicPDF;
using DeviceHandler.ValueFinder;

namespace DeviceHandler.Norm
{
    internal abstract class Norm : INormPDFDocumentMainInfoExtractor, INormTextDocumentMainInfoExtractor
    {
        /// <summary>
        /// Upper bound of the chart's y-axis; ChartCalib uses it as Max and adds labels only below
        /// it.
        /// </summary>
        protected abstract float YAxisCalib(string source);
        /// <summary>
        /// Step between y-axis labels and gridlines; it must be positive, or the label loop in
        /// ChartCalib never reaches Max.
        /// </summary>
        protected abstract float GetMajorTick(string source);

        /// <summary>
        /// Thin wrapper so subclasses can look up a named field in the source without the full
        /// ValueFinder path.
        /// </summary>
        internal static string GetValue(string source, string variable) { return ValueFinder.ValueFinder.GetValue(source, variable); }

        public virtual void AddHeader(string source, Table2 mainTable)
        {
        }

        /// <summary>
        /// Returns null unless overridden, meaning this standard has no test-value area.
        /// </summary>
        public virtual TableInfo GenerateTestValueArea(string source, Table2 mainTable)
        {
            return null;
        }

        /// <summary>
        /// Returns null unless overridden, meaning this standard has no chart.
        /// </summary>
        public virtual Chart GenerateChart(string source)
        {
            return null;
        }

        public virtual void AddExtraInfos(string source, TableInfo tableInfo)
        {
        }

        public virtual void AddStandardSpecific(string source, TableInfo tableInfo)
        {
        }

        /// <summary>
        /// Text variants pass the report text by ref and append to it in place, unlike the PDF
        /// variants, which fill tables.
        /// </summary>
        public virtual void GenerateTestValueAreaTxt(ref string source, ref string content)
        {
        }

        public virtual void AddExtraInfosTxt(ref string source, ref string content)
        {
        }

        public virtual void AddStandardSpecificTxt(ref string source, ref string content)
        {
        }

        /// <summary>
        /// Adds a horizontal rule only when printHeader is true; otherwise content is left
        /// unchanged.
        /// </summary>
        public void AddTextHeader(bool printHeader, ref string content)
        {
            if (printHeader)
                TxtContentGenerator.AddHr(ref content);
        }

        /// <summary>
        /// int.Parse throws on non-numeric input, and integer division drops leftover seconds, so
        /// "150" gives 2.
        /// </summary>
        protected static int GetMinutes(string sec)
        {
            int arg = int.Parse(sec);
            arg /= 60;
            return arg;
        }

        /// <summary>
        /// Maps the numeric method code to a display name; code "1" is localized, and any unlisted
        /// code gives "none".
        /// </summary>
        protected static string GetNormName(string method)
        {
            switch (method)
            {
                case ("0"):
                    return "Default";
                case ("1"):
                    return Originator.LangHandAss.SingleMeasurement;
                case ("2"):
                    return "IEC 60156:1995";
                case ("3"):
                    return "ASTM D1816:2004 1mm";
                case ("4"):
                    return "ASTM D1816:2004 2mm";
                case ("5"):
                    return "ASTM D877:2002 e1 PA";
                case ("6"):
                    return "ASTM D877:2002 e1 PB";
                case ("7"):
                    return "CSSR RVHP:1985";
                case ("8"):
                    return "IRAM 2341:1972";
                case ("9"):
                    return "JIS c2191:1999";
                case ("10"):
                    return "PN 77/E-04408";
                case ("11"):
                    return "ASTM D1816/97";
            }
            return "none";
        }


        protected virtual void AddCalibrationInfo(string source, TableInfo tableInfo)
        {
        }

        protected virtual void AddMeasurementInfo(string source, TableInfo tableInfo)
        {
        }

        /// <summary>
        /// Fills one new TableInfo, measurement rows first, then calibration rows, so calibration
        /// appears after measurement.
        /// </summary>
        public virtual TableInfo AddMeasurementCalibration(string source)
        {
            TableInfo tableInfo = new TableInfo();
            // do measurment
            AddMeasurementInfo(source, tableInfo);
            // do calib
            AddCalibrationInfo(source, tableInfo);

            return tableInfo;
        }

        /// <summary>
        /// The measurement text comes back as a new string that replaces content, and calibration
        /// text is then appended through the ref parameters.
        /// </summary>
        public void AddMeasurementCalibrationTxt(ref string source, ref string content)
        {
            // do measurment           
            content = AddTextMeasurementInformation(source, content);
            // do calib
            AddTextCalibrationInformation(ref source, ref content);
        }

        /// <summary>
        /// Appends a heading, a dotted placeholder for the protocol name, and the sample number,
        /// which falls back to the "meas" field when "probenr" is empty.
        /// </summary>
        private static string AddTextMeasurementInformation(string source, string content)
        {
            content = content + Originator.LangHandAss.MeasurmentInformation + "\r\n\r\n";
            content = content + Originator.LangHandAss.ProtocolName + ":\t\t.......................\r\n";
            if (ValueFinder.ValueFinder.GetValue(source, "probenr") == "")
                content = content + Originator.LangHandAss.SampleNumber + ": \t\t" + ValueFinder.ValueFinder.GetValue(source, "meas") + "\r\n";
            else
                content = content + Originator.LangHandAss.SampleNumber + ": \t\t" + ValueFinder.ValueFinder.GetValue(source, "probenr") + "\r\n";

            // With readonly "1" and method "1", a quick-test line is written. With readonly "1"
            // and any other method, the norm is shown as the standard. With any other readonly
            // value, the norm is shown as user defined.
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "1")
                if (ValueFinder.ValueFinder.GetValue(source, "method") == "1")
                {
                    content += "\r\n";
                    content = content + Originator.LangHandAss.QuickTest + "\r\n\r\n";
                }
                else
                    content = content + Originator.LangHandAss.Standard + ": \t\t" + ValueFinder.ValueFinder.GetValue(source, "norm") + "\r\n";
            else
                content = content + Originator.LangHandAss.UserDefined + ": \t\t" + ValueFinder.ValueFinder.GetValue(source, "norm") + "\r\n";

            return content;
        }

        protected virtual void AddTextCalibrationInformation(ref string source, ref string content)
        {
        }

        /// <summary>
        /// The chart must already have its first plot-area axes set up as an IndexedXAxis and a
        /// NumericYAxis, because the casts below depend on it. It also needs at least one
        /// IndexedLineSeries, since Max on an empty sequence throws.
        /// </summary>
        protected void ChartCalib(string source, Chart chart, string chartTitle, string xAxisTitle)
        {
            chart.Font = PDFContentGenerator.GetFont();
            chart.FontSize = 10;
            if (PDFContentGenerator.RightToLeft)
            {
                // For right-to-left output, the title is ligaturized and then reversed before it
                // is drawn.
                chartTitle = DeviceHandler.DynamicPDF.TextUtil.Reverse(DeviceHandler.DynamicPDF.TextUtil.Ligaturize(chartTitle));
            }
            chart.HeaderTitles.Add(new Title(chartTitle,PDFContentGenerator.GetFont(), 10){Align=PDFContentGenerator.RightToLeft?Align.Right:Align.Left});

            chart.Legends[0].Visible = false;

            IndexedXAxis primaryXAxis = (IndexedXAxis)chart.PrimaryPlotArea.XAxes[0];
            primaryXAxis.AxisPaddingInterval = 0.5f;
            primaryXAxis.TitlePosition = XAxisTitlePosition.Below;
            primaryXAxis.LineColor = RgbColor.DarkGray;
            primaryXAxis.LabelOffset = 2;
            primaryXAxis.MajorTickMarks.Visible = false;

            // Adds one label per point index, numbered from 1. If the longest series has 5 values,
            // the labels "1" to "5" go at indexes 0 to 4.
            for (int i = 0; i < chart.PrimaryPlotArea.GetSeries().OfType<IndexedLineSeries>().Max(x => x.Values.Count); i++)
            {
                primaryXAxis.Labels.Add(new IndexedXAxisLabel((i + 1).ToString(), i));
            }

            if (PDFContentGenerator.RightToLeft)
            {
                xAxisTitle = DeviceHandler.DynamicPDF.TextUtil.Reverse(DeviceHandler.DynamicPDF.TextUtil.Ligaturize(xAxisTitle));
            }

            primaryXAxis.Titles.Add(new Title(xAxisTitle));

            primaryXAxis.MajorGridLines = new XAxisGridLines(1f)
                                              {
                                                  Visible = false,
                                              };

            primaryXAxis.MinorGridLines = new XAxisGridLines(0.5f)
                                              {
                                                  Color = RgbColor.DarkGray
                                              };



            NumericYAxis primaryYAxis = (NumericYAxis)chart.PrimaryPlotArea.YAxes[0];
            primaryYAxis.Min = 0f;
            // The range always starts at zero, and the top and the step come from the subclass
            // hooks.
            primaryYAxis.Max = YAxisCalib(source);
            primaryYAxis.Interval = GetMajorTick(source);
            primaryYAxis.LineColor = RgbColor.DarkGray;
            primaryYAxis.LabelOffset = 2;
            // Major gridlines are drawn at each tick interval, so each one lines up with a label.
            primaryYAxis.MajorGridLines = new YAxisGridLines(0.5f)
                                              {
                                                  Color = RgbColor.DarkGray
                                              };
            primaryYAxis.MajorTickMarks.Visible = false;
            primaryYAxis.MinorTickMarks.Visible = false;
            primaryYAxis.Labels.AutoLabels = false;
            // Labels run from 0 upward in steps of Interval while they stay below Max. With Max
            // 100 and Interval 20 they are 0.0 to 80.0, and 100 itself gets no label.
            float labelValue = 0;
            while (labelValue < primaryYAxis.Max)
            {
                primaryYAxis.Labels.Add(new NumericYAxisLabel(labelValue.ToString("0.0"), labelValue));
                labelValue = labelValue + primaryYAxis.Interval;
            }

            // An extra x-axis with hidden labels, anchored by value on the opposite axis, adds a
            // plain dark-gray axis line to frame the plot.
            IndexedXAxis axis = new IndexedXAxis();
            axis.LineColor = RgbColor.DarkGray;
            axis.AnchorType = XAxisAnchorType.ValueOnOppositeAxis;
            axis.Labels.Visible = false;
            chart.PrimaryPlotArea.XAxes.Add(axis);

            // A matching unlabelled y-axis adds the remaining frame line on the other side.
            IndexedYAxis yAxis = new IndexedYAxis();
            yAxis.LineColor = RgbColor.DarkGray;
            yAxis.AnchorType = YAxisAnchorType.ValueOnOppositeAxis;
            yAxis.Labels.Visible = false;
            chart.PrimaryPlotArea.YAxes.Add(yAxis);
        }
    }
}
