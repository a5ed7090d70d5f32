/*
 * Builds the per-step tan-delta block of a DTLC report, as PDF rows and as text. A step is printed
 * only when both resistance slots read from the source are non-zero. These two slots are shown as
 * conductance in S and capacitance in F. After them come the tan-delta value, the test voltage,
 * half the voltage with the per-mm unit, a fixed 1 Hz frequency and, when it is non-zero, the
 * temperature. A failed final result adds a drift message ahead of the base class's extra info.
 * The header is reduced to a short horizontal rule.
 */
using System;
using DeviceHandler.ValueFinder;
using DeviceHandler.DynamicPDF;
using MultiLanguage;

namespace DeviceHandler.Norm.DTLC
{
    class IEC61620_1998_11 : NormDTLC
    {
        /// <summary>
        /// The positive-resistance slot is shown as conductance and the negative-resistance slot as
        /// capacitance. Both pass through ConvertToEngineering. The rows are appended in order:
        /// conductance, capacitance, a tan-delta heading, then the value row.
        /// </summary>
        protected override void AddTargetFrequenciesTanDeltaValues(string source, string chargeNr, string stepNr, TableInfo tableInfo)
        {
            RowInfo row;
            row = new RowInfo()
            {
                Cells =
                {
                    new CellInfo(Originator.LangHandAss.ConductanceG + ":"),
                    new CellInfo(ValueFinder.ValueFinder.ConvertToEngineering(ValueFinderDTLC.GetMeasSerXStepXValue(
                    ValueFinderDTLC.MeasSerXStepX.TestValuePosResistance, ref source, chargeNr, stepNr))),
                    new CellInfo(Originator.LangHandAss.S)
                }
            };
            tableInfo.Rows.Add(row);

            row = new RowInfo()
            {
                Cells =
                {
                    new CellInfo(Originator.LangHandAss.CapacityC + ":"),
                    new CellInfo(ValueFinder.ValueFinder.ConvertToEngineering(ValueFinderDTLC.GetMeasSerXStepXValue(
                        ValueFinderDTLC.MeasSerXStepX.TestValueNegResistance, ref source, chargeNr, stepNr))),
                    new CellInfo(Originator.LangHandAss.F)
                }
            };
            tableInfo.Rows.Add(row);

            row = new RowInfo()
            {
                Cells =
                {
                    new CellInfo(Originator.LangHandAss.TanDelta + ":") {ColumnSpan = 3}
                }
            };
            tableInfo.Rows.Add(row);

            // Tan delta is rounded to six decimals and formatted with six places, so 0.0001234
            // prints as "0.000123". The empty third cell keeps the row at three columns.
            row = new RowInfo()
            {
                Cells =
                {
                    new CellInfo(Originator.LangHandAss.At50Hz){Indent = 11.34f},
                    new CellInfo((Math.Round(ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestValueTanD,ref source, chargeNr, stepNr),6)).ToString("0.000000")),
                    new CellInfo()
                }
            };
            tableInfo.Rows.Add(row);
        }

        protected override void AddTanDMeasurment(string source, string chargeNr, string stepNr, TableInfo tableInfo)
        {
            // If either slot is exactly zero, the whole step is skipped and no rows are added.
            // Every value is read afresh from the source for each use.
            if (ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestValuePosResistance, ref source, chargeNr, stepNr) == 0
                || ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestValueNegResistance, ref source, chargeNr, stepNr) == 0)
                return;

            AddTargetFrequenciesTanDeltaValues(source, chargeNr, stepNr, tableInfo);

            RowInfo row;
            row = new RowInfo() ;
            row.Cells.Add(new CellInfo(Originator.LangHandAss.TestVoltage + ":"));
            // The format "#####.0" always shows one decimal and drops a leading zero, so 2500
            // prints as "2500.0" and 0.4 as ".4".
            row.Cells.Add(new CellInfo( ValueFinderDTLC.GetMeasSerXStepXValue(
                ValueFinderDTLC.MeasSerXStepX.TestVoltage, ref source, chargeNr, stepNr).ToString("#####.0")));
            row.Cells.Add(new CellInfo(Originator.LangHandAss.VAC));          
            tableInfo.Rows.Add(row);

            row = new RowInfo();
            row.Cells.Add(new CellInfo());
            // Half the test voltage is shown beside the per-mm unit, so 2500 becomes "1250.0".
            row.Cells.Add(new CellInfo((ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestVoltage,
                ref source, chargeNr, stepNr) / 2).ToString( "#####.0")));
            row.Cells.Add(new CellInfo(Originator.LangHandAss.VACMM));
            tableInfo.Rows.Add(row);

            row = new RowInfo() ;
            row.Cells.Add(new CellInfo( Originator.LangHandAss.TestFrequency + ":"));
            // The frequency is the literal "1" and is not read from the source.
            row.Cells.Add(new CellInfo( "1"));
            row.Cells.Add(new CellInfo( Originator.LangHandAss.Hz));        
            tableInfo.Rows.Add(row);

            // A temperature of exactly 0 counts as absent, and the row is left out.
            if (ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.Temperature, ref source, chargeNr, stepNr) != 0)
            {
                row = new RowInfo() ;
                row.Cells.Add(new CellInfo( Originator.LangHandAss.TestTemperature + ":"));
                row.Cells.Add(new CellInfo( ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.Temperature, ref source, chargeNr, stepNr).ToString()));
                // A TempUnit of 0 picks degrees Celsius, and any other value degrees Fahrenheit.
                if (ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TempUnit, ref source,
                    chargeNr, stepNr) == 0)
                {
                    row.Cells.Add(new CellInfo( Originator.LangHandAss.DegreeCelsius));
                }
                else
                {
                    row.Cells.Add(new CellInfo( Originator.LangHandAss.DegreeFahrenheit));
                }
                tableInfo.Rows.Add(row);               
            }
        }

        public override void AddExtraInfos(string source, TableInfo tableInfo)
        {
            // The drift message is added before the base call, so it comes ahead of the base
            // class's rows.
            if (ValueFinder.ValueFinder.GetValue(source, "finalresult") == "3")//nicht bestanden
            {
                RowInfo row;
                row = new RowInfo()
                {
                    Cells =
                        {
                            new CellInfo(Originator.LangHandAss.TangentDeltaDriftGreaterThan2){ColumnSpan = 3},
                        }
                };
                tableInfo.Rows.Add(row);
            }

            base.AddExtraInfos(source, tableInfo);
        }

        /// <summary>
        /// Puts a tan-delta heading line in front of the base formatting, which by default uses six
        /// decimal places.
        /// </summary>
        protected override void AddTanDeltaValueText(ref string source, string chargeNR, string stepNr, ref string content, string unit, string format = "0.000000")
        {
            content += Originator.LangHandAss.TanDelta + ":\r\n";
            base.AddTanDeltaValueText(ref source, chargeNR, stepNr, ref content, unit, format);
        }

        /// <summary>
        /// Reads the same negative-resistance slot that the PDF capacitance row shows.
        /// </summary>
        private void AddCapacitanceText(ref string source, string chargeNR, string stepNr, ref string content)
        {
            content += Originator.LangHandAss.CapacityC + ":\t\t";
            content += ValueFinder.ValueFinder.ConvertToEngineering(ValueFinderDTLC.GetMeasSerXStepXValue(
                ValueFinderDTLC.MeasSerXStepX.TestValueNegResistance, ref source, chargeNR, stepNr));
            content += " " + Originator.LangHandAss.F + "\r\n";
        }

        /// <summary>
        /// Reads the same positive-resistance slot that the PDF conductance row shows.
        /// </summary>
        private void AddConductanceText(ref string source, string chargeNR, string stepNr, ref string content)
        {
            content += Originator.LangHandAss.ConductanceG + ":\t\t";
            content +=ValueFinder.ValueFinder.ConvertToEngineering(ValueFinderDTLC.GetMeasSerXStepXValue(
                ValueFinderDTLC.MeasSerXStepX.TestValuePosResistance, ref source, chargeNR, stepNr));
            content += " " + Originator.LangHandAss.S + "\r\n";
        }

        /// <summary>
        /// Uses the same guard as the PDF path: a zero in either slot adds no text for the step.
        /// </summary>
        protected override void AddTanDMeasurmentTxt(ref string source, string chargeNr, string stepNr, ref string content)
        {
            if (ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestValuePosResistance, ref source, chargeNr, stepNr) == 0
                || ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestValueNegResistance, ref source, chargeNr, stepNr) == 0)
                return;

            // The order of these calls matches the PDF rows: conductance, capacitance, tan delta.
            // An empty unit is passed for tan delta.
            AddConductanceText(ref source, chargeNr, stepNr, ref content);
            AddCapacitanceText(ref source, chargeNr, stepNr, ref content);
            AddTanDeltaValueText(ref source, chargeNr, stepNr, ref content, string.Empty);

            content += Originator.LangHandAss.TestVoltage + ":\t\t";
            content += ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestVoltage, ref source, chargeNr, stepNr).ToString("#####.0");
            content += " " + Originator.LangHandAss.VAC + "\r\n";

            // The three tabs put the half-voltage value under the value column of the line above.
            content += "\t\t\t";
            content += (ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestVoltage, ref source, chargeNr, stepNr) / 2).ToString("#####.0");
            content += " " + Originator.LangHandAss.VACMM + "\r\n";

            content += Originator.LangHandAss.TestFrequency + ":\t\t";
            content += ("1" );
            content += " " + Originator.LangHandAss.Hz + "\r\n";

            // As in the PDF, a temperature of exactly 0 adds no line.
            if (ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.Temperature,ref source, chargeNr, stepNr) != 0)
            {
                content += Originator.LangHandAss.TestTemperature + ":\t";
                content += ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.Temperature, ref source, chargeNr, stepNr);
                if (ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TempUnit,ref source, chargeNr, stepNr) == 0)
                    content += " " + Originator.LangHandAss.DegreeCelsius;
                else
                    content += " " + Originator.LangHandAss.DegreeFahrenheit;
                content += "\r\n";
            }           
        }

        public override void AddExtraInfosTxt(ref string source, ref string content)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "finalresult") == "3")//nicht bestanden
            {
                // This appends one line to the text before the base class adds its extra info.
                content += Originator.LangHandAss.TangentDeltaDriftGreaterThan2 +"\r\n";              
            }

            base.AddExtraInfosTxt(ref source, ref content);
        }

        /// <summary>
        /// Replaces the header with only a short rule and does not call the base.
        /// </summary>
        public override void AddHeader(string source, ceTe.DynamicPDF.PageElements.Table2 mainTable)
        {
            PDFContentGenerator.AddShortHr(mainTable);
        }      
    }
}
