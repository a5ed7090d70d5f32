/*
 * Produces the permittivity and loss-factor report sections for this norm, as PDF rows and as
 * text, and draws a chart of per-series values. Loss factors come in pairs, one for each of two
 * frequencies taken from the base helpers. They are printed with four decimals and a percent unit.
 * The chart's y range is the highest measured value times 100 plus a tick size that grows with it,
 * so GetMajorTick and YAxisCalib must use the same scaling. A flag given at construction decides
 * whether a completed measurement gets the full or the short header rule.
 */
using System;
using ceTe.DynamicPDF;
using ceTe.DynamicPDF.PageElements.Charting;
using ceTe.DynamicPDF.PageElements.Charting.Axes;
using ceTe.DynamicPDF.PageElements.Charting.Series;
using DeviceHandler.DynamicPDF;
using DeviceHandler.ValueFinder;


namespace DeviceHandler.Norm.DTLC
{
    class ASTMD924_08 : NormDTLC
    {
        /// <summary>
        /// Only the public constructor sets this. The protected one leaves it false, which makes
        /// AddHeader always use the short rule.
        /// </summary>
        readonly bool choiceHeader;

        protected ASTMD924_08()
        {

        }

        public ASTMD924_08(bool choiceHeader)
        {
            this.choiceHeader = choiceHeader;
        }


        /// <summary>
        /// Adds two rows for one step, one per frequency. Each row holds the frequency label, the
        /// loss factor to four decimals and a percent unit.
        /// </summary>
        protected override void AddTargetFrequenciesTanDeltaValues(string source, string chargeNr, string stepNr, TableInfo tableInfo)
        {
            var single = GetSingleStepFrequenciesTanDeltaValues(source, chargeNr, stepNr);

            RowInfo row;
            var rowInfo1 = new RowInfo();

            rowInfo1.Cells.Add(new CellInfo(Originator.LangHandAss.At + " " + "\u200E" + single.Value1 + "\u200F" + Originator.LangHandAss.Hz + ":") { Indent = 11.34F });
            rowInfo1.Cells.Add(new CellInfo(single.TanDelta1.ToString("0.0000")));
            rowInfo1.Cells.Add(new CellInfo(Originator.LangHandAss.Percent));

            row = rowInfo1;
            tableInfo.Rows.Add(row);


            var rowInfo2 = new RowInfo();
            rowInfo2.Cells.Add(new CellInfo(Originator.LangHandAss.At + " " + "\u200E" + single.Value2 + "\u200F" + Originator.LangHandAss.Hz + ":") { Indent = 11.34F });
            rowInfo2.Cells.Add(new CellInfo(single.TanDelta2.ToString("0.0000")));
            rowInfo2.Cells.Add(new CellInfo(Originator.LangHandAss.Percent));

            row = rowInfo2;
            tableInfo.Rows.Add(row);
        }

        /// <summary>
        /// Writes the title, the average permittivity rounded to two places, a loss-factor label
        /// row spanning all columns, and then the two summary frequency rows.
        /// </summary>
        protected override void AddMeasurmentResultValues(string source, TableInfo tableInfo)
        {
            NormDTLC.WriteMeasurementsResultsTitle(tableInfo);
            var row = new RowInfo
            {
                Cells =
                {
                    new CellInfo(Originator.LangHandAss.Epsilon + ":"),
                    new CellInfo(Math.Round(ValueFinderDTLC.GetValueAsDouble(ref source, "allaverageer"),2).ToString("#0.00")),
                    new CellInfo()
                }
            };

            tableInfo.Rows.Add(row);

            row = new RowInfo
            {
                Cells =
                {
                    new CellInfo(Originator.LangHandAss.TanDelta) {ColumnSpan = 3}
                }
            };

            tableInfo.Rows.Add(row);


            var single = GetSummaryFrequenciesTanDeltaValues(source);

            var rowInfo1 = new RowInfo();

            rowInfo1.Cells.Add(new CellInfo( Originator.LangHandAss.At + " " + "\u200E" +single.Value1 + "\u200F" + Originator.LangHandAss.Hz + ":") { Indent = 11.34F });
            rowInfo1.Cells.Add(new CellInfo(single.TanDelta1.ToString("0.0000")));
            rowInfo1.Cells.Add(new CellInfo(Originator.LangHandAss.Percent));

            row = rowInfo1;
            tableInfo.Rows.Add(row);


            var rowInfo2 = new RowInfo();
            rowInfo2.Cells.Add(new CellInfo(Originator.LangHandAss.At + " " + "\u200E" + single.Value2 + "\u200F" + Originator.LangHandAss.Hz + ":") { Indent = 11.34F });
            rowInfo2.Cells.Add(new CellInfo(single.TanDelta2.ToString("0.0000")));
            rowInfo2.Cells.Add(new CellInfo(Originator.LangHandAss.Percent));

            row = rowInfo2;
            tableInfo.Rows.Add(row);
        }

        public override void AddExtraInfos(string source, TableInfo tableInfo)
        {
            base.AddExtraInfos(source, tableInfo);
            var row = new RowInfo { Cells = { new CellInfo(Originator.LangHandAss.AirMoisture + ":") { ColumnSpan = 3 } } };
            tableInfo.Rows.Add(row);

            row = new RowInfo { Cells = { new CellInfo("................................." ) { ColumnSpan = 3, Align=ceTe.DynamicPDF.TextAlign.Right , Font = PDFContentGenerator.GetNeutralFont() } } };
            tableInfo.Rows.Add(row);
        }

        public override Chart GenerateChart(string source)
        {
            // No chart is drawn for a measurement whose stop cause is other than "0", or when
            // "measser" is exactly "1".
            if (ValueFinder.ValueFinder.GetValue(source, "stopcause") != "0" ||
                ValueFinder.ValueFinder.GetValue(source, "measser") == "1")
                return null;

            // If reading "measser" throws, no chart is drawn either.
            try
            {
                ValueFinder.ValueFinder.GetValue(source, "measser");
            }
            catch
            {
                return null;
            }

            var chart = new Chart(0, 5, 198.45f, 155.925f);
            var chartXAxis = new IndexedXAxis();
            var chartYAxis = new NumericYAxis();

            var chartArea = chart.PrimaryPlotArea;

            // Adds one line series per measurement counter. With two counters, the first series
            // plots each measurement series' first-frequency loss factor and the second series
            // plots the second-frequency one.
            for (int i = 0; i < NormDTLC.GetMeasCounter(); i++)
            {
                var series = new IndexedLineSeries(" " + (i + 1).ToString(), chartXAxis, chartYAxis) { Marker = Marker.GetSquare(5) };

                int dataSets;
                // A missing, unparsable or non-positive "measser" abandons the whole chart, even
                // after earlier series were built.
                if (!int.TryParse(ValueFinder.ValueFinder.GetValue(source, "measser"), out dataSets))
                    return null;

                if (dataSets <= 0)
                    return null;

                var values = new float[dataSets];

                for (int j = 0; j < values.Length; j++)
                {
                    // With a single counter, the one line plots each series' step "0" test voltage
                    // times 100 instead of a loss factor.
                    if (NormDTLC.GetMeasCounter() == 1)
                    {
                        values[j] = (float)ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestVoltage, ref source, j.ToString(), "0") * 100;
                    }
                    else
                    {
                        if (i == 0)
                            values[j] = (float)GetSingleStepFrequenciesTanDeltaValues(source, j.ToString(), "0").TanDelta1;
                        else
                            values[j] = (float)GetSingleStepFrequenciesTanDeltaValues(source, j.ToString(), "0").TanDelta2;
                    }
                }

                series.Values.Add(values);


                // Only the first two series get fixed colours; any others keep the chart default.
                if (i == 0)
                {
                    series.Color = RgbColor.SteelBlue;
                }
                else if (i == 1)
                {
                    series.Color = RgbColor.Brown;
                }

                chartArea.Series.Add(series);
            }

            ChartCalib(source, chart, "Tan Delta %", Originator.LangHandAss.Filling);

            return chart;
        }

        protected override float YAxisCalib(string source)
        {
            // The axis top is the highest measured value times 100 plus one major tick. For
            // example, 0.0025 gives 0.25 + 0.075 = 0.325.
            return (float)ValueFinderDTLC.GetHighestValueInMeasurement(ref source) * 100 + GetMajorTick(source);
        }

        /// <summary>
        /// The tick starts at 0.05 for scaled values up to 0.2 and grows by 0.025 for each further
        /// 0.1 step the value needs. A scaled 0.25 takes one step and gives 0.075, while 0.15 never
        /// enters the loop and gives 0.05.
        /// </summary>
        protected override float GetMajorTick(string source)
        {
            var highestValue = ValueFinderDTLC.GetHighestValueInMeasurement(ref source);
            highestValue = highestValue * 100;
            var currentValue = 0.2;
            var majorTick = 0.05;

            while (highestValue > currentValue)
            {
                currentValue = currentValue + 0.1;
                majorTick = majorTick + 0.025;
            }


            return (float)majorTick;
        }

        /// <summary>
        /// Ignores the unit and format passed in, and always prints the loss factor with four
        /// decimals and a percent unit.
        /// </summary>
        protected override void AddTanDeltaValueText(ref string source, string chargeNr, string stepNr, ref string content, string unit, string format = "0.000000")
        {
            base.AddTanDeltaValueText(ref source, chargeNr, stepNr, ref content, Originator.LangHandAss.Percent,"0.0000");
        }

        protected override void AddMeasurmentResultValueTxt(ref string source, ref string content)
        {
            content +=
                (Originator.LangHandAss.Epsilon + ": \t\t");

            content +=
               Math.Round(ValueFinderDTLC.GetValueAsDouble(ref source, "allaverageer"), 2).ToString("#0.00") +
               "\r\n";

            content +=
                (Originator.LangHandAss.TanDelta + "\r\n");

            // The "50" and "60" in the localised frequency labels are replaced by the actual
            // frequencies. Every occurrence of that text in a label is replaced.
            var single = GetSummaryFrequenciesTanDeltaValues(source);
            content +=
                (
                    "    " + Originator.LangHandAss.At50Hz.Replace("50", single.Value1.ToString()) + " \t\t");

            content +=
                single.TanDelta1.ToString("0.0000") + " " + Originator.LangHandAss.Percent + "\r\n";

            content +=
                (
                    "    " + Originator.LangHandAss.At60Hz.Replace("60", single.Value2.ToString()) + " \t\t");

            content +=
                single.TanDelta2.ToString("0.0000") + " " + Originator.LangHandAss.Percent + "\r\n";
        }

        public override void AddExtraInfosTxt(ref string source, ref string content)
        {
            base.AddExtraInfosTxt(ref source, ref content);
            content +=
                ("\r\n\r\n" + Originator.LangHandAss.AirMoisture + ": \t...............................\r\n");
        }

        public override void AddHeader(string source, ceTe.DynamicPDF.PageElements.Table2 mainTable)
        {
            // With the flag set, a measurement whose stop cause is other than "0" gets the short
            // rule and a completed one gets the full rule. Without the flag the rule is always
            // short.
            if (choiceHeader)
            {
                if (ValueFinder.ValueFinder.GetValue(source, "stopcause") != "0")
                    PDFContentGenerator.AddShortHr(mainTable);
                else
                    PDFContentGenerator.AddHr(mainTable);
            }
            else
                PDFContentGenerator.AddShortHr(mainTable);
        }
    }
}
