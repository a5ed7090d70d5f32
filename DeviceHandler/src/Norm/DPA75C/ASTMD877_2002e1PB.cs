/*
 * Builds the DPA75C report parts for this standard, which uses a 25.4 mm electrode: an optional
 * line chart of per-series values, summary statistics, the electrode diameter and the electrode
 * names. GenerateChart and both general-value methods read the "measser" count from the source.
 * The chart needs more than one series and a "stopcause" of "0"; the statistics need at least six
 * series. The standard-specific methods branch on "readonly" as the other electrode standards do,
 * writing to row 9 or a new row, or else to rows 0 and 1. The Inline subclass limits that output
 * to editable records and adds pause rows.
 */
using System;
using ceTe.DynamicPDF;
using DeviceHandler;
using ceTe.DynamicPDF.PageElements;
using ceTe.DynamicPDF.PageElements.Charting.Axes;
using ceTe.DynamicPDF.PageElements.Charting.Series;
using ceTe.DynamicPDF.PageElements.Charting;
using DeviceHandler.DynamicPDF;

namespace DeviceHandler.Norm.DPA75C
{
    internal class ASTMD877_2002e1PB : NormDPA75C
    {
        private const double ElectrodeDiameter = 25.4;
        /// <summary>
        /// Returns null, meaning no chart, unless measser is above 1 and stopcause is "0". If
        /// measser does not parse as a double, startFrom stays 0 and the method exits here.
        /// </summary>
        public override Chart GenerateChart(string source)
        {
           
            double startFrom;
            double.TryParse(ValueFinder.ValueFinder.GetValue(source, "measser"), out startFrom);
            if (startFrom <= 1) return null;

            if (ValueFinder.ValueFinder.GetValue(source, "stopcause") != "0") return null;
            
            Chart chart = new Chart(0, 5, 198.45f, 155.925f);

            IndexedXAxis xAxis = new IndexedXAxis();
            NumericYAxis yAxis = new NumericYAxis();

            PlotArea plotArea = chart.PrimaryPlotArea;
            int size;
            // Here measser is parsed again, this time as an int. A value that passed the double
            // check but is not a whole number, such as "2.5", still ends in null.
            if (!int.TryParse(ValueFinder.ValueFinder.GetValue(source, "measser"), out size)) return null;
            float[] values = new float[size];
            for (int i = 0; i < values.Length; i++)
            {
                // Series i reads the key measser{i}Value0. With measser "3", the points come from
                // measser0Value0, measser1Value0 and measser2Value0 and are plotted by index.
                values[i] = (float)ValueFinder.ValueFinderDPA.GetConcreteTestValue(ref source, string.Format("measser{0}Value0", i));
               
            }
            IndexedLineSeries series = new IndexedLineSeries(string.Empty, xAxis, yAxis);
            series.Values.Add(values);
            series.Color = RgbColor.SteelBlue;
            series.Marker = ceTe.DynamicPDF.PageElements.Charting.Marker.GetSquare(5.0f);
            plotArea.Series.Add(series);
            // Calibration is left to ChartCalib, which receives the chart and two label strings:
            // NominalVoltage joined with KV, and Filling.
            ChartCalib(source, chart, Originator.LangHandAss.NominalVoltage + " " + Originator.LangHandAss.KV, Originator.LangHandAss.Filling);
            return chart;
        }

        /// <summary>
        /// Adds the summary rows only when measser parses and is 6 or more. A count of 5 or fewer,
        /// or a non-numeric count, leaves the table unchanged.
        /// </summary>
        protected override void AddGeneralValueInformation(string source, TableInfo tableInfo)
        {
            int measSerCount;
            if (!int.TryParse(ValueFinder.ValueFinder.GetValue(source, "measser"), out measSerCount)) return;

            if (measSerCount < 6) return;

            // An empty row goes in first to separate the three statistics from the rows above.
            RowInfo row = new RowInfo();
            tableInfo.Rows.Add(row);
            // The values use the "#0.0" format, which keeps one decimal and at least one integer
            // digit: 42.37 becomes "42.4" and 0.04 becomes "0.0".
            row = new RowInfo()//Durchschnittswert aus Ueberschlagswert
            {
                Cells =
                {
                    new CellInfo(Originator.LangHandAss.TotalAverage +":"), 
                    new CellInfo(ValueFinder.ValueFinderDPA.GetValueAsDouble( ref source, "allaverage" ).ToString("#0.0"),true), 
                    new CellInfo(Originator.LangHandAss.KV)
                }
            };
            tableInfo.Rows.Add(row);
            row = new RowInfo()//Standardabweichung
            {
                Cells =
                {
                    new CellInfo(Originator.LangHandAss.TotalDeviation + ":"), 
                    new CellInfo(ValueFinder.ValueFinderDPA.GetValueAsDouble( ref source, "alldeviation" ).ToString("#0.0"),true), 
                    new CellInfo(Originator.LangHandAss.KV)
                }
            };
            tableInfo.Rows.Add(row);
            row = new RowInfo()//Durchschnittsquote der Standardabweichung
            {
                Cells =
                {
                    new CellInfo(Originator.LangHandAss.TotalAvgOfDev + ":"), 
                    new CellInfo(ValueFinder.ValueFinderDPA.GetValueAsDouble( ref source, "allratio" ).ToString("#0.0"),true), 
                    new CellInfo(Originator.LangHandAss.Percent)
                }
            };
            tableInfo.Rows.Add(row);
        }

        public override void AddStandardSpecific(string source, TableInfo tableInfo)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0")
            {
                base.AddStandardSpecific(source, tableInfo);
                RowInfo row;

                if (ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1")
                {
                    // In this class the leading empty cell spans four columns before the three
                    // diameter cells are appended.
                    row = new RowInfo { Cells = { new CellInfo { ColumnSpan = 4 } } };
                    tableInfo.Rows.Add(row);
                }
                else
                {
                    // Without a permanent stirrer, the diameter joins row 9, which the base call
                    // must already have filled for this index to be valid.
                    row = tableInfo.Rows[9];
                }

                row.Cells.Add(new CellInfo(Originator.LangHandAss.ElectrodeDiameter + ":"));
                row.Cells.Add(new CellInfo(ElectrodeDiameter.ToString(), true));
                row.Cells.Add(new CellInfo(Originator.LangHandAss.Mm));
            }
            else
            {
                // The read-only layout puts the bold heading into row 0 and the diameter into row
                // 1.
                RowInfo row = tableInfo.Rows[0];
                row.Cells.Add(new CellInfo(Originator.LangHandAss.StandardSpecific)
                {
                    ColumnSpan = 3,
                    Font = PDFContentGenerator.GetBoldFont()
                });

                row = tableInfo.Rows[1];
                row.Cells.Add(new CellInfo(Originator.LangHandAss.ElectrodeDiameter + ":"));
                row.Cells.Add(new CellInfo(ElectrodeDiameter.ToString(), true));
                row.Cells.Add(new CellInfo(Originator.LangHandAss.Mm));
            }
        }

        /// <summary>
        /// Electrode codes "0", "1" and "2" map to names. Any other value, including null, gives
        /// UnknownElectrodes.
        /// </summary>
        protected override string GetElectrodeName(string elec)
        {
            if(elec == "0")
                return Originator.LangHandAss.Mushroom;
            
            if(elec == "1")
                return Originator.LangHandAss.Ball;

            if(elec == "2")
                return Originator.LangHandAss.Classic;
            
            return Originator.LangHandAss.UnknownElectrodes;
        }

        public override void AddStandardSpecificTxt(ref string source,ref string content)
        {
             if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0")
             {
                 // The diameter line is appended after the base text, using a tab between label
                 // and value.
                 base.AddStandardSpecificTxt(ref source, ref content);
                content += String.Format("{0}: \t{1}  {2}\r\n",
                                              Originator.LangHandAss.ElectrodeDiameter,
                                              ElectrodeDiameter,
                                              Originator.LangHandAss.Mm);
             }
            else
             {
                 content += Originator.LangHandAss.StandardSpecific + " \r\n\r\n";
                  content += String.Format("{0}: \t{1}  {2}\r\n",
                                              Originator.LangHandAss.ElectrodeDiameter,
                                              ElectrodeDiameter,
                                               Originator.LangHandAss.Mm);

             }
        }

        /// <summary>
        /// Text counterpart of AddGeneralValueInformation, with the same threshold of six series.
        /// The tabs after each label line up the values in the plain-text report.
        /// </summary>
        protected override void AddGeneralValueInformationTxt(ref string source,ref string content)
        {
            int measSerCount;
            if (!int.TryParse(ValueFinder.ValueFinder.GetValue(source, "measser"), out measSerCount)) return;

            if (measSerCount < 6) return;

            // A leading CRLF gives a blank line before the statistics, matching the empty row in
            // the table version.
            content += "\r\n";
            content += Originator.LangHandAss.TotalAverage + ":\t\t\t\t";
            content += ValueFinder.ValueFinderDPA.GetValueAsDouble(ref source, "allaverage").ToString("#0.0");
            content += "  "+Originator.LangHandAss.KV+"\r\n";
            content += Originator.LangHandAss.TotalDeviation + ": \t\t";
            content += ValueFinder.ValueFinderDPA.GetValueAsDouble( ref source, "alldeviation" ).ToString("#0.0");
            content += "  "+Originator.LangHandAss.KV+"\r\n";
            content += Originator.LangHandAss.AllAvgValueOfStandardDeviation+":\t";
            content += ValueFinder.ValueFinderDPA.GetValueAsDouble( ref source, "allratio" ).ToString("#0.0");
            content += "  "+Originator.LangHandAss.Percent+"\r\n";
        }
    }

    /// <summary>
    /// The Inline variant passes only editable records ("readonly" "0") to the parent and prints
    /// pause rows through the inherited helpers.
    /// </summary>
    internal class ASTMD877_2002e1PB_Inline : ASTMD877_2002e1PB
    {
        public override void AddStandardSpecific(string source, TableInfo tableInfo)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0")	base.AddStandardSpecific(source, tableInfo);
        }

        protected override int AddStandardSpecificPause(string source, DynamicPDF.TableInfo tableInfo, int rowNumber)
        {
            // Each helper continues from the row index the previous one returned.
            rowNumber = PrintPauseTitle(tableInfo, rowNumber);
            rowNumber = PrintFirstPause(source, tableInfo, rowNumber);
            rowNumber = PrintBetweenTestsPause(source, tableInfo, rowNumber);
            return rowNumber;
        }

        public override void AddStandardSpecificTxt(ref string source, ref string content)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0") base.AddStandardSpecificTxt(ref source, ref content);
        }

        protected override void AddMainInfoStandardSpecificText(ref string source, ref string content)
        {
            PrintStandardSpecificTxtWithoutStirrerForInline(ref source, ref content);
        }

    }
}
