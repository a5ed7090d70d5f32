/*
 * Builds the resistivity report sections for this norm, both as PDF table rows and as plain text.
 * For each step it reads the positive and the negative resistance, leaves out any reading that
 * equals zero, multiplies the rest by 10,000,000 and prints them in engineering notation with an
 * ohm-centimetre unit. Any result at or above 10^16 is printed as ">" followed by that limit.
 * Summary averages come from one value per measurement series, and the series count is read from
 * the "measser" key. The table and text methods mirror each other, and the header, extra-info and
 * chart overrides replace or extend the base report layout.
 */
using System;
using DeviceHandler.DynamicPDF;
using DeviceHandler.ValueFinder;
using ceTe.DynamicPDF.PageElements.Charting;

namespace DeviceHandler.Norm.DTLC
{
    class ASTMD1169_2002 : NormDTLC
    {
        /// <summary>
        /// Adds up to two rows, first for the positive and then for the negative resistance of one
        /// step. A zero reading leaves out its row entirely, so a step adds zero, one or two rows.
        /// </summary>
        protected override void AddValueRho(string source, string chargeNr, string stepNr, TableInfo tableInfo)
        {
            if (ValueFinderDTLC.GetMeasSerXStepXValue
                
                (ValueFinderDTLC.MeasSerXStepX.TestValuePosResistance, ref source, chargeNr, stepNr) != 0)
            {
                var row = new RowInfo { Cells = { new CellInfo(Originator.LangHandAss.RhoPlus + ":") } };

                double value = ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestValuePosResistance, ref source, chargeNr, stepNr);
                // For example, a stored 3e8 becomes 3e15 and is printed as it is, while 2e9
                // becomes 2e16 and reaches the cap below.
                value *= 10000000;

                string valueTxt;
                // A value at or above the cap is replaced by exactly 10^16, so the text reads ">"
                // plus the formatted limit rather than the true figure.
                if (value >= Math.Pow(10, 16))
                {
                    value = Math.Pow(10, 16);
                    valueTxt = ">" + ValueFinder.ValueFinder.ConvertToEngineering(value);
                }
                else
                {
                    valueTxt = ValueFinder.ValueFinder.ConvertToEngineering(value);
                }

                row.Cells.Add(new CellInfo(valueTxt));
                row.Cells.Add(new CellInfo(Originator.LangHandAss.OhmCm));
                tableInfo.Rows.Add(row);
            }

            if (ValueFinderDTLC.GetMeasSerXStepXValue
                (ValueFinderDTLC.MeasSerXStepX.TestValueNegResistance, ref source, chargeNr, stepNr) != 0)
            {
                var row = new RowInfo { Cells = { new CellInfo(Originator.LangHandAss.RhoMinus + ":") } };
                double value = ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestValueNegResistance, ref source, chargeNr, stepNr);
                value *= 10000000;

                string valueTxt;
                if (value >= Math.Pow(10, 16))
                {
                    value = Math.Pow(10, 16);
                    valueTxt = ">" + ValueFinder.ValueFinder.ConvertToEngineering(value);
                }
                else
                {
                    valueTxt = ValueFinder.ValueFinder.ConvertToEngineering(value);
                }


                row.Cells.Add(new CellInfo(valueTxt));
                row.Cells.Add(new CellInfo(Originator.LangHandAss.OhmCm));
                tableInfo.Rows.Add(row);
            }

        }

        /// <summary>
        /// The results title is written first, so when "measser" is missing or is not an integer
        /// the section still has its heading but no rows.
        /// </summary>
        protected override void AddMeasurmentResultValues(string source, TableInfo tableInfo)
        {
            NormDTLC.WriteMeasurementsResultsTitle(tableInfo);
            int dataSets;

            if (!int.TryParse(ValueFinder.ValueFinder.GetValue(source, "measser"), out dataSets))
                return;

            // Series are indexed from 0 in the lookup but labelled from 1, so series index 0 is
            // shown as average 1.
            for (int i = 0; i < dataSets; i++)
            {
                // The number sits between the Unicode left-to-right and right-to-left marks, so it
                // keeps its place when the label text runs right to left.
                var row = new RowInfo { Cells = { new CellInfo(Originator.LangHandAss.AvgValue + " " + "\u200E" + (i + 1) + "\u200F" + ":") } };
                string valueTxt;
                var value = ValueFinderDTLC.GetMeasSerXValue(ValueFinderDTLC.MeasSerX.AverageTotalResistance, ref source, i.ToString());

                // A stored average of exactly -1 or 1 is not scaled and is shown as ">" with
                // 10^16. Any other value is multiplied by 10,000,000, so 0.5 prints as the
                // engineering form of 5e6.
                if (value == -1 || value == 1)
                {
                    value = Math.Pow(10, 16);
                    valueTxt = ">" + ValueFinder.ValueFinder.ConvertToEngineering(value);
                }
                else
                {
                    valueTxt = ValueFinder.ValueFinder.ConvertToEngineering(value * 10000000);
                }

                row.Cells.Add(new CellInfo(valueTxt));
                row.Cells.Add(new CellInfo(Originator.LangHandAss.OhmCm));
                tableInfo.Rows.Add(row);
            }
        }

        /// <summary>
        /// After the base extra rows, adds an air-moisture label and then a right-aligned row of
        /// dots in the neutral font. Both rows span all three columns.
        /// </summary>
        public override void AddExtraInfos(string source, TableInfo tableInfo)
        {
            base.AddExtraInfos(source, tableInfo);
            var row = new RowInfo { Cells = { new CellInfo(Originator.LangHandAss.AirMoisture + ":") { ColumnSpan = 3 } } };
            tableInfo.Rows.Add(row);

            row = new RowInfo { Cells = { new CellInfo("................................." ) { ColumnSpan = 3, Align=ceTe.DynamicPDF.TextAlign.Right,Font = PDFContentGenerator.GetNeutralFont() } } };
            tableInfo.Rows.Add(row);
        }

        /// <summary>
        /// Text counterpart of AddValueRho. Each non-zero reading appends one tab-separated line
        /// ending in CRLF, with the same scaling and the same cap at 10^16.
        /// </summary>
        protected override void AddValueRhoTxt(ref string source, string chargeNr, string stepNr, ref string content)
        {
            if (ValueFinderDTLC.GetMeasSerXStepXValue
                
                (ValueFinderDTLC.MeasSerXStepX.TestValuePosResistance, ref source, chargeNr, stepNr) != 0)
            {
                content += Originator.LangHandAss.RhoPlus+":\t\t\t";

                double value = ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestValuePosResistance, ref source, chargeNr, stepNr);
                value *= 10000000;

                if (value >= Math.Pow(10, 16))
                {
                    value = Math.Pow(10, 16);
                    content += (">" + ValueFinder.ValueFinder.ConvertToEngineering(value) + " " + Originator.LangHandAss.OhmCm + "\r\n");
                }
                else content += (ValueFinder.ValueFinder.ConvertToEngineering(value) + " " + Originator.LangHandAss.OhmCm + "\r\n");
            }

            if (ValueFinderDTLC.GetMeasSerXStepXValue
                
                (ValueFinderDTLC.MeasSerXStepX.TestValueNegResistance, ref source, chargeNr, stepNr) != 0)
            {
                content += Originator.LangHandAss.RhoMinus+":\t\t\t";
                double valueNeg = ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestValueNegResistance, ref source, chargeNr, stepNr);

                valueNeg *= 10000000;

                if (valueNeg >= Math.Pow(10, 16))
                {
                    valueNeg = Math.Pow(10, 16);
                    content += (">" + ValueFinder.ValueFinder.ConvertToEngineering(valueNeg) + " " + Originator.LangHandAss.OhmCm + "\r\n");
                }
                else
                {
                    content += (ValueFinder.ValueFinder.ConvertToEngineering(valueNeg) + " " + Originator.LangHandAss.OhmCm + "\r\n");
                }
            }
        }

        /// <summary>
        /// Text counterpart of the table summary. It writes no title, and the closing blank line is
        /// added only when "measser" parses, because the early return skips it.
        /// </summary>
        protected override void AddMeasurmentResultValueTxt(ref string source, ref string content)
        {

            int dataSets;
            if (!int.TryParse(ValueFinder.ValueFinder.GetValue(source, "measser"), out dataSets))
                return;
            

            for (int i = 0; i < dataSets; i++)
            {
                // Unlike the table label, this one has no directional marks around the number.
                content += (Originator.LangHandAss.AvgValue + " "  + (i+1) + ":\t\t");
                var valueNeg = ValueFinderDTLC.GetMeasSerXValue(ValueFinderDTLC.MeasSerX.AverageTotalResistance, ref source, i.ToString());

                if (valueNeg == -1 || valueNeg == 1)
                {
                    valueNeg = Math.Pow(10, 16);
                    content += ">" + ValueFinder.ValueFinder.ConvertToEngineering(valueNeg) + " " + Originator.LangHandAss.OhmCm + "\r\n";
                }
                else
                    content += (ValueFinder.ValueFinder.ConvertToEngineering(valueNeg * 10000000) + " " + Originator.LangHandAss.OhmCm + "\r\n");
            }
            content += "\r\n";
        }

        public override void AddExtraInfosTxt(ref string source, ref string content)
        {
            base.AddExtraInfosTxt(ref source, ref content);
            content +=
                ("\r\n\r\n" + Originator.LangHandAss.AirMoisture + ": \t...............................\r\n");
        }

        /// <summary>
        /// Replaces the base header entirely with a short horizontal rule; the base method is not
        /// called.
        /// </summary>
        public override void AddHeader(string source, ceTe.DynamicPDF.PageElements.Table2 mainTable)
        {
            PDFContentGenerator.AddShortHr(mainTable);
        }

        /// <summary>
        /// Returning null gives this norm's report no chart.
        /// </summary>
        public override Chart GenerateChart(string source)
        {
            return null;
        }
    }
}
