/*
 * Builds the report content for one measurement run from a key/value source string, in two
 * parallel forms: PDF tables plus a chart drawn with the DynamicPDF helpers, and a plain text
 * report appended to a string passed by reference. Overrides of the base Norm hooks add
 * measurement and calibration info, a test value area, extra completion info and a chart. The test
 * value area walks each charge and up to ten steps within it, and the step mode picks a tan delta
 * layout or a resistivity layout for each step. Every value is looked up again from the source
 * through ValueFinder and ValueFinderDTLC, and labels come from Originator.LangHandAss. PDF
 * methods append RowInfo objects to a shared TableInfo, and text methods append to content, so
 * output order is the call order.
 */
using System;
using DeviceHandler.ValueFinder;
using ceTe.DynamicPDF;
using ceTe.DynamicPDF.PageElements.Charting;
using ceTe.DynamicPDF.PageElements.Charting.Axes;
using ceTe.DynamicPDF.PageElements.Charting.Series;
using DeviceHandler.DynamicPDF;
using MultiLanguage;
using Color = ceTe.DynamicPDF.Color;
using Table2 = ceTe.DynamicPDF.PageElements.Table2;

namespace DeviceHandler.Norm
{
    /// <summary>
    /// Report layout for one norm: the base class drives the overridden hooks, and this class fills
    /// the tables, the text and the chart from the source string. The protected virtual methods are
    /// the points a derived class can change, such as the result value hooks, which are empty here.
    /// </summary>
    class NormDTLC : Norm
    {
        #region Measurement Info

        /// <summary>
        /// Writes a bold heading spanning both columns, then label/value rows for protocol name,
        /// sample number and norm. The protocol name is always a dotted blank line in the neutral
        /// font.
        /// </summary>
        protected override void AddMeasurementInfo(string source, TableInfo tableInfo)
        {
            RowInfo actRow = new RowInfo
            {
                Cells = {new CellInfo(Originator.LangHandAss.MeasurmentInformation) {ColumnSpan = 2, Font = PDFContentGenerator.GetBoldFont()}}
            };
            tableInfo.Rows.Add(actRow);

            actRow = new RowInfo
            {
                Cells = {new CellInfo(Originator.LangHandAss.ProtocolName + ":"), 
                         new CellInfo(".................................") { Font = PDFContentGenerator.GetNeutralFont() }}
            };
            tableInfo.Rows.Add(actRow);

            // When "probenr" is empty the sample number row shows the "meas" value instead.
            actRow = new RowInfo
            {
                Cells = {new CellInfo(Originator.LangHandAss.SampleNumber + ":"), 
                         new CellInfo(ValueFinder.ValueFinder.GetValue(source, "probenr") == "" ? ValueFinder.ValueFinder.GetValue(source, "meas") : ValueFinder.ValueFinder.GetValue(source, "probenr"), true)}
            };
            tableInfo.Rows.Add(actRow);

            // The label reads Standard only when "readonly" is exactly "1"; any other value,
            // including empty, labels the norm as user defined.
            actRow = new RowInfo
            {
                Cells = {new CellInfo((ValueFinder.ValueFinder.GetValue(source, "readonly") == "1" ? Originator.LangHandAss.Standard : Originator.LangHandAss.UserDefined) + ":"),
                         new CellInfo(ValueFinder.ValueFinder.GetValue(source, "norm"), true)}
            };
            tableInfo.Rows.Add(actRow);
        }

        #endregion Measurement Info

        #region Calibration Info

        /// <summary>
        /// Writes the test cell block: a heading row with an empty value cell, then indented name,
        /// type and serial number rows, then an unindented last calibration row.
        /// </summary>
        protected override void AddCalibrationInfo(string source, TableInfo tableInfo)
        {
            RowInfo actRow = new RowInfo() { Cells = { new CellInfo(Originator.LangHandAss.TestCell + ":"),
                                                       new CellInfo()}
            };
            tableInfo.Rows.Add(actRow);


            // Shared indent for the three sub-rows of the test cell, so they line up under its
            // heading.
            float CalibCellInfoIndent = 11.34f;
            actRow = new RowInfo() { Cells = { new CellInfo(Originator.LangHandAss.Name + ":") {Indent = CalibCellInfoIndent } } };
            // An empty cell name is replaced by a dotted blank line in the neutral font, as for
            // the protocol name.
            if (ValueFinder.ValueFinder.GetValue(source, "cellname") != "")
            {
                actRow.Cells.Add(new CellInfo(ValueFinder.ValueFinder.GetValue(source, "cellname"), true));
            }
            else
            {
                actRow.Cells.Add(new CellInfo(".................................", true) { Font = PDFContentGenerator.GetNeutralFont() });
            }
            tableInfo.Rows.Add(actRow);
            actRow = new RowInfo() { Cells = { new CellInfo(Originator.LangHandAss.Type + ":") { Indent = CalibCellInfoIndent } } };
            // Builds "celltype (constant PicoFarad)", with the cell constant rounded to one
            // decimal, e.g. 12.34 becomes 12.3. The Unicode left-to-right and right-to-left marks
            // around each part, and the swapped parentheses when RightToLeft is set, keep numbers
            // and brackets in the right order in a right-to-left layout.
            actRow.Cells.Add(new CellInfo("\u200E" + ValueFinder.ValueFinder.GetValue(source, "celltype") + "\u200F " + (PDFContentGenerator.RightToLeft ? ")" : "(") + "\u200E" + Math.Round(ValueFinderDTLC.GetValueAsDouble(ref source, "cellconstant"), 1).ToString() + "\u200F" + Originator.LangHandAss.PicoFarad + (PDFContentGenerator.RightToLeft ? "(" : ")")));
            tableInfo.Rows.Add(actRow);
            actRow = new RowInfo() { Cells = { new CellInfo(Originator.LangHandAss.SerialNr + ":") { Indent = CalibCellInfoIndent }, 
                                               new CellInfo(ValueFinder.ValueFinder.GetValue(source, "cellserialnbr"), true)}
            };
            tableInfo.Rows.Add(actRow);
            // The raw "cellcalib" value is passed through GetDateAsString with the yyyyMMdd
            // pattern before it is shown.
            actRow = new RowInfo() { Cells = { new CellInfo(Originator.LangHandAss.LastCalib + ":"), 
                                               new CellInfo(ValueFinder.ValueFinder.GetDateAsString(ValueFinder.ValueFinder.GetValue(source, "cellcalib"), ValueFinder.ValueFinder.DateTimeFormat.yyyyMMdd), true)}
            };
            tableInfo.Rows.Add(actRow);
        }

        #endregion Calibration Info

        /// <summary>
        /// Takes the table built by the base class and appends two more columns, each 113.4 wide,
        /// with the last one left-aligned.
        /// </summary>
        public override TableInfo AddMeasurementCalibration(string source)
        {
            TableInfo tableInfo = base.AddMeasurementCalibration(source);

            // second column
            tableInfo.Columns.Add(new ColumnInfo(113.4f));
            tableInfo.Columns.Add(new ColumnInfo(113.4f) { Align = TextAlign.Left });

            return tableInfo;
        }


        #region TestValueArea

        /// <summary>
        /// Builds the three-column test value table (label, value, unit) with one block per charge
        /// and, unless there is exactly one charge, a result section.
        /// </summary>
        public override TableInfo GenerateTestValueArea(string source, Table2 mainTable)
        {
            TableInfo tableInfo = new TableInfo { Columns =
            {
                new ColumnInfo(141.75f), 
                new ColumnInfo(56.7f) {Align = TextAlign.Left}, 
                new ColumnInfo(56.7f)
            }};

            // write each charge
            int test;
            // A "measser" value that is not an integer writes no charge blocks. Charges are
            // numbered from 0, so "3" writes charges 0, 1 and 2.
            if (Int32.TryParse(ValueFinder.ValueFinder.GetValue(source, "measser"), out test))
            {
                for (int chargeCounter = 0; chargeCounter < test; chargeCounter++)
                {
                    AddCharge(source, chargeCounter.ToString(), tableInfo);
                }
            }

            // The result section is left out only when "measser" is exactly "1"; an empty or
            // non-numeric value still reaches AddMeasurmentResult.
            if (ValueFinder.ValueFinder.GetValue(source, "measser") != "1")
            {
                // write the masurement Result for every charge
                AddMeasurmentResult(source, tableInfo);
            }

            return tableInfo;
        }

        /// <summary>
        /// Writes one charge: a bold header, its date and up to ten steps, with an empty spacer row
        /// after each step.
        /// </summary>
        private void AddCharge(string source, string chargeNr, TableInfo tableInfo)
        {
            // A charge whose step 0 date reads as 0 is left out entirely.
            if (ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.Date, ref source, chargeNr, "0") == 0)
                return;

            // Add charge information (number)
            string chargeInfo;
            // With a single series the header is the generic test values label. Otherwise it is
            // the filling label plus the one-based charge number in direction marks, so chargeNr
            // "0" gives Filling 1.
            if (ValueFinder.ValueFinder.GetValue(source, "measser") == "1")
                chargeInfo = Originator.LangHandAss.TestValues;
            else
                chargeInfo = Originator.LangHandAss.Filling + " " + ("\u200E" + (Convert.ToInt16(chargeNr) + 1)) + "\u200F";
            RowInfo actRow = new RowInfo { Cells = { new CellInfo(chargeInfo) { ColumnSpan = 3, Font = PDFContentGenerator.GetBoldFont() } } };
            tableInfo.Rows.Add(actRow);
            // The step 0 date stands for the whole charge and is formatted with the yyyyMMddHHmmss
            // pattern.
            actRow = new RowInfo()
            {
                Cells ={new CellInfo((ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.Date, ref source, chargeNr, "0") == 0) ? 
                                     "0" : ValueFinder.ValueFinder.GetDateAsString(ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.Date, ref source, chargeNr, "0").ToString(),
                                     ValueFinder.ValueFinder.DateTimeFormat.yyyyMMddHHmmss), true){ColumnSpan = 3}}
            };
            tableInfo.Rows.Add(actRow);

            // Steps 0 to 9 are tried in order, and the first step whose lookup throws ends the
            // charge: a charge with four steps writes four blocks and stops at step 4. Rows the
            // failing step already added stay in the table, and no spacer row follows them.
            for (int stepNr = 0; stepNr < 10; stepNr++)
            {
                try
                {
                    AddMeas(source, chargeNr, stepNr.ToString(), tableInfo);
                    tableInfo.Rows.Add(new RowInfo(){ Cells ={new CellInfo(){ColumnSpan = 3}}});
                }
                catch
                {
                    return;
                }
            }

        }

        /// <summary>
        /// Step mode 1 selects the tan delta layout with AC voltage. Any other mode writes
        /// resistivity rows followed by DC voltage and temperature.
        /// </summary>
        private void AddMeas(string source, string chargeNr, string stepNr, TableInfo tableInfo)
        {
            if (ValueFinderDTLC.GetStepX(ValueFinderDTLC.Step.Mode, ref source, stepNr) == 1)
            {
                AddTanDMeasurment(source, chargeNr, stepNr, tableInfo);
            }
            else
            {
                AddValueRho(source, chargeNr, stepNr, tableInfo);

                // Add test voltage
                RowInfo actRow = new RowInfo { Cells = 
                {new CellInfo(Originator.LangHandAss.TestVoltage + ":"),
                    new CellInfo(ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestVoltage, ref source, chargeNr, stepNr).ToString("#####.0")),
                    new CellInfo(Originator.LangHandAss.VDC)
                }};
                tableInfo.Rows.Add(actRow);

                // Add test voltage in MM
                actRow = new RowInfo { Cells = 
                {new CellInfo(),  new CellInfo((ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestVoltage, ref source, chargeNr, stepNr) / 2).ToString("#####.0")),
                    new CellInfo(Originator.LangHandAss.VDCMM)
                }};
                // The second voltage row repeats the test voltage halved under the VDCMM label,
                // e.g. 2000 gives 1000.0. The "#####.0" format forces no digit before the point,
                // so 0.5 prints as .5.
                tableInfo.Rows.Add(actRow);   

                // Add test temperature
                actRow = new RowInfo { Cells = 
                { new CellInfo(Originator.LangHandAss.TestTemperature + ":"),
                    new CellInfo(ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.Temperature, ref source, chargeNr, stepNr).ToString("##.0")),
                    new CellInfo(ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TempUnit, ref source, chargeNr, stepNr) == 0 ? Originator.LangHandAss.DegreeCelsius : Originator.LangHandAss.DegreeFahrenheit)
                }};
                // TempUnit 0 selects Celsius and any other value Fahrenheit. The "##.0" format
                // rounds to one decimal, so 23.46 prints as 23.5.
                tableInfo.Rows.Add(actRow);
            }     
        }

        /// <summary>
        /// Writes the tan delta block in this order: relative permittivity with two decimals, a tan
        /// delta heading, one row per target frequency, then AC voltage, half that voltage,
        /// frequency and temperature.
        /// </summary>
        protected virtual void AddTanDMeasurment(string source, string chargeNr, string stepNr, TableInfo tableInfo)
        {
            // Add value epsilon r
            RowInfo actRow = new RowInfo { Cells = { new CellInfo(Originator.LangHandAss.Epsilon + ":"),
                                                     new CellInfo(ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestValueEr, ref source, chargeNr, stepNr).ToString("#0.00")),
                                                     new CellInfo()
            }};
            tableInfo.Rows.Add(actRow);

            // Add tan dela values
            actRow = new RowInfo { Cells = { new CellInfo(Originator.LangHandAss.TanDelta) { ColumnSpan = 3 } } };
            tableInfo.Rows.Add(actRow);
            // Adds zero, one or two indented rows, depending on which target frequencies of this
            // step are set.
            AddTargetFrequenciesTanDeltaValues(source, chargeNr, stepNr, tableInfo);

            // add test voltage
            actRow = new RowInfo { Cells =
            {new CellInfo(Originator.LangHandAss.TestVoltage + ":"), 
                new CellInfo(ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestVoltage, ref source, chargeNr, stepNr).ToString("#####.0")), 
                new CellInfo(Originator.LangHandAss.VAC)
            }};
            tableInfo.Rows.Add(actRow);

            // add test voltage in MM
            actRow = new RowInfo { Cells = 
            {new CellInfo(), new CellInfo((ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestVoltage, ref source, chargeNr, stepNr)/2).ToString("#####.0")), 
                new CellInfo(Originator.LangHandAss.VACMM)
            }};
            tableInfo.Rows.Add(actRow);    

            // add test frequency
            actRow = new RowInfo { Cells = 
            {new CellInfo(Originator.LangHandAss.TestFrequency + ":"),
                new CellInfo(ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.Frequenz, ref source, chargeNr, stepNr).ToString("##.0")),
                new CellInfo(Originator.LangHandAss.Hz)
            }};
            // The frequency uses "##.0", so 50 prints as 50.0.
            tableInfo.Rows.Add(actRow);

            // Add test temperature
            actRow = new RowInfo
            {
                Cells ={new CellInfo(Originator.LangHandAss.TestTemperature + ":"),
                                      new CellInfo(ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.Temperature, ref source, chargeNr, stepNr).ToString("##.0")),
                                      new CellInfo(ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TempUnit, ref source, chargeNr, stepNr) == 0 ? Originator.LangHandAss.DegreeCelsius : Originator.LangHandAss.DegreeFahrenheit)}
            };
            tableInfo.Rows.Add(actRow);
        }

        /// <summary>
        /// Writes a rho plus row and a rho minus row, each only when its raw value is nonzero.
        /// </summary>
        protected virtual void AddValueRho(string source, string chargeNr, string stepNr, TableInfo tableInfo)
        {
            // Add value rho plus
            if (ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestValuePosResistance, ref source, chargeNr, stepNr) != 0)
            {
                var actRow = new RowInfo { Cells = { new CellInfo(Originator.LangHandAss.RhoPlus + ":") } };
                double rho = ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestValuePosResistance, ref source, chargeNr, stepNr);
                // The raw resistance value is multiplied by 100000 before display.
                rho *= 100000;
                string rhovalue;
                // Results at or above 10^16 are capped at 10^16 and shown with a ">" prefix. For
                // example, a raw 3e11 scales to 3e16, so the row shows ">" followed by the
                // engineering form of 1e16.
                if (rho >= Math.Pow(10, 16))
                {
                    rho = Math.Pow(10, 16);
                    rhovalue = ">" + ValueFinder.ValueFinder.ConvertToEngineering(rho);
                }
                else
                {
                    rhovalue = ValueFinder.ValueFinder.ConvertToEngineering(rho);
                }

                actRow.Cells.Add(new CellInfo(rhovalue));
                actRow.Cells.Add(new CellInfo(Originator.LangHandAss.OhmM));
                tableInfo.Rows.Add(actRow);
            }

            // Add value rho minus
            if (ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestValueNegResistance, ref source, chargeNr, stepNr) != 0)
            {
                // Same scaling and cap as for rho plus, applied to the negative resistance value.
                var actRow = new RowInfo { Cells = { new CellInfo(Originator.LangHandAss.RhoMinus + ":") } };
                double rho = ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestValueNegResistance, ref source, chargeNr, stepNr);
                rho *= 100000;
                string rhovalue;
                if (rho >= Math.Pow(10, 16))
                {
                    rho = Math.Pow(10, 16);
                    rhovalue = ">" + ValueFinder.ValueFinder.ConvertToEngineering(rho);
                }
                else
                {
                    rhovalue = ValueFinder.ValueFinder.ConvertToEngineering(rho);
                }

                actRow.Cells.Add(new CellInfo(rhovalue));
                actRow.Cells.Add(new CellInfo(Originator.LangHandAss.OhmM));
                tableInfo.Rows.Add(actRow);
            }
        }


        /// <summary>
        /// Reads both target frequencies of the step and writes a row for each one above 0.01. Each
        /// row is labelled with its frequency in direction marks and shows the tan delta to six
        /// decimals, e.g. 0.000123.
        /// </summary>
        protected virtual void AddTargetFrequenciesTanDeltaValues(string source, string chargeNr, string stepNr, TableInfo tableInfo)
        {
            TargetFrequency targetFreq = GetSingleStepFrequenciesTanDeltaValues(source, chargeNr, stepNr);
            if (targetFreq.Value1 > 0.01)
            {
                RowInfo act2Row = new RowInfo();
                act2Row.Cells.Add(new CellInfo(Originator.LangHandAss.At + " \u200E" + targetFreq.Value1 + "\u200F" + Originator.LangHandAss.Hz + ":"){Indent = 11.34f});
                act2Row.Cells.Add(new CellInfo(targetFreq.TanDelta1.ToString("0.000000")));
                act2Row.Cells.Add(new CellInfo());
                RowInfo act1Row = act2Row;
                tableInfo.Rows.Add(act1Row);
            }

            if (targetFreq.Value2 > 0.01)
            {
                RowInfo act2Row = new RowInfo();
                act2Row.Cells.Add(new CellInfo(Originator.LangHandAss.At + " \u200E" + targetFreq.Value2 + "\u200F" + Originator.LangHandAss.Hz + ":"){Indent = 11.34f});
                act2Row.Cells.Add(new CellInfo(targetFreq.TanDelta2.ToString("0.000000")));
                act2Row.Cells.Add(new CellInfo());
                RowInfo act1Row = act2Row;
                tableInfo.Rows.Add(act1Row);
            }
        }

        #region MeasureResult

        /// <summary>
        /// Adds the result values, then one three-column row with the overall evaluation, or the
        /// MeasurementCanceldBeforFirstTest note instead.
        /// </summary>
        private void AddMeasurmentResult(string source, TableInfo tableInfo)
        {
            // Measurements count as present unless reading "measser" throws; an empty or zero
            // value still counts as present.
            bool wereThereMeasurements = true;
            try
            {
                ValueFinder.ValueFinder.GetValue(source, "measser");
            }
            catch
            {
                wereThereMeasurements = false;
            }

            string evaluation = null;
            if (wereThereMeasurements)
            {
                // This hook is empty in this class, so only the evaluation row follows unless an
                // override adds values.
                AddMeasurmentResultValues(source, tableInfo);

                // An "allevaluation" of "0" selects the not-satisfied text and "1" the satisfied
                // text. Any other value leaves evaluation null, so no row is written.
                if (ValueFinder.ValueFinder.GetValue(source, "allevaluation") == "0")
                    evaluation = Originator.LangHandAss.CriteriaDoNotSatisfyStandard;
                else if (ValueFinder.ValueFinder.GetValue(source, "allevaluation") == "1")
                    evaluation = Originator.LangHandAss.CriteriaSatisfyStandard;
            }
            else
            {
                evaluation = Originator.LangHandAss.MeasurementCanceldBeforFirstTest;
            }

            // end
            if (evaluation == null) return;
            RowInfo actRow = new RowInfo { Cells = { new CellInfo(evaluation) { ColumnSpan = 3 } } };
            tableInfo.Rows.Add(actRow);
        }

        /// <summary>
        /// Adds the bold measurement result heading across all three columns; AddMeasurmentResult
        /// itself writes no heading.
        /// </summary>
        protected static void WriteMeasurementsResultsTitle(TableInfo tableInfo)
        {
            RowInfo actRow = new RowInfo { Cells = { new CellInfo(Originator.LangHandAss.MeasurmentResult) { ColumnSpan = 3, Font = PDFContentGenerator.GetBoldFont() } } };
            tableInfo.Rows.Add(actRow);
        }

        /// <summary>
        /// Hook for result rows written before the overall evaluation row; it adds nothing here.
        /// </summary>
        protected virtual void AddMeasurmentResultValues(string source, TableInfo tableInfo)
        { }

        #endregion TestResultAreaSummary

        #endregion TestValueArea

        #region Extra Info

        /// <summary>
        /// Writes the completion status row first, then the cancellation row when one applies.
        /// </summary>
        public override void AddExtraInfos(string source, TableInfo tableInfo)
        {
            AddMeasurmentCompletionStatus(source, tableInfo);

            AddMeasurementCompletion(source, tableInfo);
        }

        /// <summary>
        /// Any "stopcause" other than exactly "0", including an empty value, adds the cancelled
        /// row.
        /// </summary>
        private static void AddMeasurementCompletion(string source, TableInfo tableInfo)
        {
            // was the Measurement cancelled?
            if (ValueFinder.ValueFinder.GetValue(source, "stopcause") != "0")
            {
                RowInfo actRow = new RowInfo { Cells = { new CellInfo(Originator.LangHandAss.MeasurmentWasCancelled) { ColumnSpan = 3 } } };
                tableInfo.Rows.Add(actRow);
            }
        }

        /// <summary>
        /// A missing or non-numeric "allevaluation" parses as 0. Only positive values report
        /// success, so "0" and "-1" both report not completed.
        /// </summary>
        private static void AddMeasurmentCompletionStatus(string source, TableInfo tableInfo)
        {
            int evaluation;
            int.TryParse(ValueFinder.ValueFinder.GetValue(source, "allevaluation"), out evaluation);
            RowInfo actRow = new RowInfo{Cells = {new CellInfo(evaluation > 0
                ? Originator.LangHandAss.MeasurmentCompletedSuccessfully
                : Originator.LangHandAss.MeasurmentIstNotCompletedSuccessfully) { ColumnSpan = 3}}};
            tableInfo.Rows.Add(actRow);
        }

        #endregion Extra Info

        #region Chart

        /// <summary>
        /// Builds a line chart of tan delta per filling, or returns null when there is nothing to
        /// plot.
        /// </summary>
        public override Chart GenerateChart(string source)
        {
            // get values
            int measCounter;
            // No chart is drawn when "measser" is not an integer, when "stopcause" is anything but
            // "0", or when there is at most one charge.
            if(!int.TryParse(ValueFinder.ValueFinder.GetValue(source, "measser"), out measCounter)) return null;

            // get Y values
            Single[] Yvalues = new Single[measCounter];

            // Undone steps?
            if (ValueFinder.ValueFinder.GetValue(source, "stopcause") != "0" || measCounter <= 1) return null;


            // Create a chart object
            Chart chart = new Chart(0, 5, 198.45f, 155.925f);

            // Create X- and Y- Axis for indexed chart
            IndexedXAxis xAxis = new IndexedXAxis();
            // The chart sits at x 0, y 5 and is 198.45 wide by 155.925 high. The indexed X axis
            // places one point per charge, in charge order.
            NumericYAxis yAxis = new NumericYAxis();

            // create and add plot and Series
            PlotArea plotArea = chart.PrimaryPlotArea;

            // GetMeasCounter returns 2, so two series are drawn, named " 1" and " 2". Each series
            // reads step "0" of every charge and scales by 1000, so a tan delta of 0.0042 is
            // plotted at 4.2.
            for (int cycleCounter = 0; cycleCounter < GetMeasCounter(); cycleCounter++)
            {
                // Create a line for each indexedlist
                IndexedLineSeries indexedList = new IndexedLineSeries(" " + (cycleCounter + 1), xAxis, yAxis);

                // Add the dots
                indexedList.Marker = Marker.GetSquare(5);

                // Add the Y-Axis values into an (ArrayList or IndexedArray)
                for (int i = 0; i < Yvalues.Length; i++)
                {
                    // tan Delta
                    if (GetMeasCounter() == 1)
                    {
                        Yvalues[i] = (float) ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestVoltage, ref source, i.ToString(), "0")*1000;
                    }
                    else // filling Level
                    {
                        // The first series takes TanDelta1 (first target frequency) and the second
                        // takes TanDelta2.
                        if (cycleCounter == 0)
                            Yvalues[i] = (float) GetSingleStepFrequenciesTanDeltaValues(source, i.ToString(), "0").TanDelta1*1000;
                        else
                            Yvalues[i] = (float) GetSingleStepFrequenciesTanDeltaValues(source, i.ToString(), "0").TanDelta2*1000;
                    }
                }
                indexedList.Values.Add(Yvalues);

                // Only the first two series get a color here: SteelBlue, then Brown.
                if (cycleCounter == 0)
                {
                    indexedList.Color = RgbColor.SteelBlue;
                }
                else if (cycleCounter == 1)
                {
                    indexedList.Color = RgbColor.Brown;
                }
                plotArea.Series.Add(indexedList);
            }
            // add max und min values & Title
            ChartCalib(source, chart, Originator.LangHandAss.TanDeltaE3, Originator.LangHandAss.Filling);
            return chart;
        }

        /// <summary>
        /// Number of series GenerateChart draws, one per target frequency slot.
        /// </summary>
        protected static int GetMeasCounter()
        {
            return 2;
        }

        /// <summary>
        /// Top of the Y axis: the highest measured value times 1000 plus one major tick. A highest
        /// value of 0.035 gives 35 plus a tick of 10, so 45.
        /// </summary>
        protected override float YAxisCalib(string source)
        {
            double highestValue = ValueFinderDTLC.GetHighestValueInMeasurement(ref source);
            return (float)highestValue * 1000 + GetMajorTick(source);
        }

        /// <summary>
        /// The tick spacing grows with the scaled maximum: 3 up to 10, 6 up to 20, then 2 more for
        /// each further 10.
        /// </summary>
        protected override float GetMajorTick(string source)
        {
            double highestValue = ValueFinderDTLC.GetHighestValueInMeasurement(ref source);
            highestValue *= 1000;

            // checkes if TanDeltaValue <= 10
            if (highestValue <= 10) return 3;

            // calculate adequate Tick
            double checkValue = 20;
            double returnValue = 6;

            // Trace for a scaled maximum of 35: 35 > 20 gives 30 and 8, 35 > 30 gives 40 and 10,
            // and 35 > 40 stops the loop, so the tick is 10. A maximum of 15 skips the loop and
            // returns 6.
            while (highestValue > checkValue)
            {
                checkValue += 10;
                returnValue += 2;
            }

            return (float)returnValue;
        }

        #endregion Chart

        #region Text

        /// <summary>
        /// Plain text counterpart of AddCalibrationInfo, with tab alignment and CRLF line ends. It
        /// adds no direction marks, always puts the cell constant in "( )", and leaves the last
        /// calibration line without a line break.
        /// </summary>
        protected override void AddTextCalibrationInformation(ref string source, ref string content)
        {
            // Unique Informations
            content = content + Originator.LangHandAss.TestCell + ":\r\n";
            content = content + "    " + Originator.LangHandAss.Name + ": \t\t";
            if (ValueFinder.ValueFinder.GetValue(source, "cellname") != "")
                content = content + ValueFinder.ValueFinder.GetValue(source, "cellname") + "\r\n";
            else
                content = content + "....................... \r\n";
            content = content + "    " + Originator.LangHandAss.Type + ": \t\t" + ValueFinder.ValueFinder.GetValue(source, "celltype") + " (" + Math.Round(ValueFinderDTLC.GetValueAsDouble(ref source, "cellconstant"), 1) + Originator.LangHandAss.PicoFarad + ")\r\n";
            content = content + "    " + Originator.LangHandAss.SerialNr + ":\t" + ValueFinder.ValueFinder.GetValue(source, "cellserialnbr") + "\r\n";
            content = content + Originator.LangHandAss.LastCalib + ": \t" + ValueFinder.ValueFinder.GetDateAsString(ValueFinder.ValueFinder.GetValue(source, "cellcalib"), ValueFinder.ValueFinder.DateTimeFormat.yyyyMMdd);
        }

        /// <summary>
        /// Text counterpart of GenerateTestValueArea. A non-integer "measser" writes nothing at
        /// all, each charge is followed by a blank line, and the result section is added for any
        /// count but 1, including 0.
        /// </summary>
        public override void GenerateTestValueAreaTxt(ref string source, ref string content)
        {
            // Write Test Value Content
            int test;
            if (!Int32.TryParse(ValueFinder.ValueFinder.GetValue(source, "measser"), out test)) return;

            for (int chargeCounter = 0; chargeCounter < test; chargeCounter++)
            {
                AddChargeTxt(ref source, chargeCounter.ToString(), ref content);
                content = content + "\r\n";
            }

            if(test != 1) AddMeasurmentResultTxt(ref source, ref content);

        }

        /// <summary>
        /// Uses the same skip rule, header and date as AddCharge, written as text; the charge
        /// number carries no direction marks here.
        /// </summary>
        private void AddChargeTxt(ref string source, string chargeNr, ref string content)
        {
            if (ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.Date, ref source, chargeNr, "0") == 0)
                return;

            // Add charge information (number and date)
            string chargeInfo;
            if (ValueFinder.ValueFinder.GetValue(source, "measser") == "1")
                chargeInfo = Originator.LangHandAss.TestValues;
            else
                chargeInfo = Originator.LangHandAss.Filling + " " + (Convert.ToInt16(chargeNr) + 1);

            content = content + chargeInfo + "\r\n\r\n";
            if (ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.Date, ref source, chargeNr, "0") == 0)
                content = content + "0" + "\r\n";
            else
                content = content + ValueFinder.ValueFinder.GetDateAsString(ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.Date, ref source, chargeNr, "0").ToString(),
                                                                            ValueFinder.ValueFinder.DateTimeFormat.yyyyMMddHHmmss) + "\r\n";
            // A step that throws is skipped and the loop moves on to the next step, so all ten
            // step numbers are always tried; AddCharge stops at the first failing step instead.
            // Because content is passed by reference, any text the failing step already appended
            // stays, without the blank line that would follow it.
            for (int stepNr = 0; stepNr < 10; stepNr++)
            {
                try
                {

                    AddMeasTxt(ref source, chargeNr, stepNr.ToString(), ref content);
                    content = content + "\r\n";
                }
                catch
                {
                }
            }

        }

        /// <summary>
        /// Text version of AddMeas, with the same split on step mode 1.
        /// </summary>
        private void AddMeasTxt(ref string source, string chargeNr, string stepNr, ref string content)
        {
            if (ValueFinderDTLC.GetStepX(ValueFinderDTLC.Step.Mode, ref source, stepNr) == 1)
            {
                AddTanDMeasurmentTxt(ref source, chargeNr, stepNr, ref content);
            }
            else
            {
                AddValueRhoTxt(ref source, chargeNr, stepNr, ref content);

                // Add test voltage

                content = content + Originator.LangHandAss.TestVoltage + ":\t\t";
                content = content + ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestVoltage, ref source, chargeNr, stepNr).ToString("#####.0") + " ";
                content = content + Originator.LangHandAss.VDC + "\r\n";

                // Add test voltage in MM
                content = content + "\t\t\t";
                content = content + (ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestVoltage, ref source, chargeNr, stepNr) / 2).ToString("#####.0") + " ";
                content = content + Originator.LangHandAss.VDCMM + "\r\n";

                // Add test temperature
                content = content + Originator.LangHandAss.TestTemperature + ":\t";
                // The temperature is appended with default number formatting rather than "##.0",
                // so 23.456 prints in full.
                content = content + ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.Temperature, ref source, chargeNr, stepNr);
                if (ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TempUnit, ref source, chargeNr, stepNr) == 0) content = content + " " + Originator.LangHandAss.DegreeCelsius; else content = content + " " + Originator.LangHandAss.DegreeFahrenheit;
                content = content + "\r\n";
            }
        }

        /// <summary>
        /// Text version of AddTanDMeasurment. Its tan delta lines come from AddTanDeltaValueText
        /// with an empty unit and six decimals.
        /// </summary>
        protected virtual void AddTanDMeasurmentTxt(ref string source, string chargeNr, string stepNr, ref string content)
        {
            // Add value epsilon r
            content = content + Originator.LangHandAss.Epsilon + ":\t\t";
            content = content + ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestValueEr, ref source, chargeNr, stepNr).ToString("#0.00") + "\r\n";

            // Add tan dela values

                content = content + Originator.LangHandAss.TanDelta + "\r\n";
                AddTanDeltaValueText(ref source, chargeNr, stepNr, ref content, string.Empty, "0.000000");


            // Add test voltage
            content = content + Originator.LangHandAss.TestVoltage + ":\t\t";
            content = content + ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestVoltage, ref source, chargeNr, stepNr).ToString("#####.0") + " ";
            content = content + Originator.LangHandAss.VAC + "\r\n";

            // Add test voltage in MM
            content = content + "\t\t\t";
            content = content + (ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestVoltage, ref source, chargeNr, stepNr) / 2).ToString("#####.0") + " ";
            content = content + Originator.LangHandAss.VACMM + "\r\n";

            // Add test frequency
            content = content + Originator.LangHandAss.TestFrequency + ":\t\t";
            // The frequency is appended with default number formatting, unlike the "##.0" in the
            // PDF version.
            content = content + ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.Frequenz, ref source, chargeNr, stepNr);
            content = content + " " + Originator.LangHandAss.Hz + "\r\n";

            // Add test temperature
            content = content + Originator.LangHandAss.TestTemperature + ":\t";
            content = content + ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.Temperature, ref source, chargeNr, stepNr);
            if (ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TempUnit, ref source, chargeNr, stepNr) == 0) content = content + " " + Originator.LangHandAss.DegreeCelsius; else content = content + " " + Originator.LangHandAss.DegreeFahrenheit;
            content = content + "\r\n";


        }

        /// <summary>
        /// Text version of AddValueRho, with the same 100000 scaling and the 10^16 cap shown with a
        /// "&gt;" prefix.
        /// </summary>
        protected virtual void AddValueRhoTxt(ref string source, string chargeNr, string stepNr, ref string content)
        {
            // Add value rho plus
            if (ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestValuePosResistance, ref source, chargeNr, stepNr) != 0)
            {
                content = content + Originator.LangHandAss.RhoPlus + ":\t\t\t";
                double rho = ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestValuePosResistance, ref source, chargeNr, stepNr);
                rho *= 100000;
                if (rho >= Math.Pow(10, 16))
                {
                    rho = Math.Pow(10, 16);
                    content = content + ">" + ValueFinder.ValueFinder.ConvertToEngineering(rho) + " " + Originator.LangHandAss.OhmM + "\r\n";
                }
                else content = content + ValueFinder.ValueFinder.ConvertToEngineering(rho) + " " + Originator.LangHandAss.OhmM + "\r\n";
            }

            // Add value rho minus
            if (ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestValueNegResistance, ref source, chargeNr, stepNr) != 0)
            {
                content = content + Originator.LangHandAss.RhoMinus + ":\t\t\t";
                double rho = ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TestValueNegResistance, ref source, chargeNr, stepNr);
                rho *= 100000;
                if (rho >= Math.Pow(10, 16))
                {
                    rho = Math.Pow(10, 16);
                    content = content + ">" + ValueFinder.ValueFinder.ConvertToEngineering(rho) + " " + Originator.LangHandAss.OhmM + "\r\n";
                }
                else content = content + ValueFinder.ValueFinder.ConvertToEngineering(rho) + " " + Originator.LangHandAss.OhmM + "\r\n";
            }
        }

        /// <summary>
        /// Writes one line per target frequency above 0.1. The PDF rows use 0.01 instead, so a
        /// frequency of 0.05 appears in the PDF but not in the text.
        /// </summary>
        protected virtual void AddTanDeltaValueText(ref string source, string chargeNr, string stepNr, ref string content, string unit, string format = "0.000000")
        {
            TargetFrequency targetFreq = GetSingleStepFrequenciesTanDeltaValues(source, chargeNr, stepNr);
            if (targetFreq.Value1 > 0.1)
            {
                WriteFrequenciesTanDeltaValuesText(ref content, targetFreq.Value1, targetFreq.TanDelta1, unit, format);
            }

            if (targetFreq.Value2 > 0.1)
            {
                WriteFrequenciesTanDeltaValuesText(ref content, targetFreq.Value2, targetFreq.TanDelta2, unit, format);
            }
        }

        /// <summary>
        /// Each line holds four spaces, the At label, the frequency, the Hz label, two tabs, the
        /// formatted tan delta, a space and the unit. With the empty unit passed from
        /// AddTanDMeasurmentTxt, the line ends in a space before CRLF.
        /// </summary>
        private static void WriteFrequenciesTanDeltaValuesText(ref string content, double freqVal, double tanDeltaVal, string unit, string format)
        {
            content = content + "    " + Originator.LangHandAss.At + " "   + freqVal + " " + Originator.LangHandAss.Hz + ":\t\t";
            content = content + tanDeltaVal.ToString(format) + " " + unit + "\r\n";
        }


        #region MeasResult

        /// <summary>
        /// Writes the result heading, then the values and the evaluation when "measser" parses to
        /// more than 0; otherwise it writes the MeasurementCanceldBeforFirstTest note.
        /// GenerateTestValueAreaTxt calls this for any parsed count but 1, so a count of 0 ends
        /// here with that note.
        /// </summary>
        private void AddMeasurmentResultTxt(ref string source, ref string content)
        {
            content = content + Originator.LangHandAss.MeasurmentResult + "\r\n";

            int measSerCount;
            int.TryParse(ValueFinder.ValueFinder.GetValue(source, "measser"), out measSerCount);
            if (measSerCount > 0)
            {
                AddMeasurmentResultValueTxt(ref source, ref content);

                // all evaluations
                if (ValueFinder.ValueFinder.GetValue(source, "allevaluation") == "0")
                    content = content + Originator.LangHandAss.CriteriaDoNotSatisfyStandard;
                else if (ValueFinder.ValueFinder.GetValue(source, "allevaluation") == "1") 
                    content = content + Originator.LangHandAss.CriteriaSatisfyStandard;

                // The line break is written even when "allevaluation" is neither "0" nor "1",
                // which leaves an empty line after the values.
                content = content + "\r\n";
            }
            else
            {
                content = content + Originator.LangHandAss.MeasurementCanceldBeforFirstTest+ "\r\n";
            }
        }

        /// <summary>
        /// Hook for text result values placed ahead of the evaluation; it writes nothing here.
        /// </summary>
        protected virtual void AddMeasurmentResultValueTxt(ref string source, ref string content)
        { }

        #endregion MeasResult

        /// <summary>
        /// Text counterpart of AddExtraInfos with the same parsing rules: the status line comes
        /// first, then the cancelled note, which has no trailing line break.
        /// </summary>
        public override void AddExtraInfosTxt(ref string source, ref string content)
        {
            int evaluation;
            int.TryParse(ValueFinder.ValueFinder.GetValue(source, "allevaluation"), out evaluation);
            if (evaluation > 0)
                content = content + Originator.LangHandAss.MeasurmentCompletedSuccessfully + "\r\n";
            else
                content = content + Originator.LangHandAss.MeasurmentIstNotCompletedSuccessfully + "\r\n";

            // was the Measurement cancelled?
            if (ValueFinder.ValueFinder.GetValue(source, "stopcause") != "0")
                content = content + Originator.LangHandAss.MeasurmentWasCancelled;

        }

        #endregion Text

        #region Static

        /// <summary>
        /// Gathers the two target frequencies and their tan delta values for one charge and step.
        /// GenerateChart calls it with step "0", and the tan delta row writers call it for each
        /// step.
        /// </summary>
        protected static TargetFrequency GetSingleStepFrequenciesTanDeltaValues(string source, string chargeNr, string stepNr)
        {
            TargetFrequency returnValue;
            returnValue.Value1 = ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TargetFreq1, ref source, chargeNr, stepNr);
            returnValue.Value2 = ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TargetFreq2, ref source, chargeNr, stepNr);
            returnValue.TanDelta1 = ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TanDeltaTargetFreq1, ref source, chargeNr, stepNr);
            returnValue.TanDelta2 = ValueFinderDTLC.GetMeasSerXStepXValue(ValueFinderDTLC.MeasSerXStepX.TanDeltaTargetFreq2, ref source, chargeNr, stepNr);
            return returnValue;
        }

        /// <summary>
        /// Fills the same four fields from the run-level "allaveragetd" keys instead of from a
        /// single charge and step.
        /// </summary>
        protected static TargetFrequency GetSummaryFrequenciesTanDeltaValues(string source)
        {
            TargetFrequency returnValue;
            returnValue.Value1 = ValueFinderDTLC.GetValueAsDouble(ref source, "allaveragetd_frequ1");
            returnValue.Value2 = ValueFinderDTLC.GetValueAsDouble(ref source, "allaveragetd_frequ2");
            returnValue.TanDelta1 = ValueFinderDTLC.GetValueAsDouble(ref source, "allaveragetd1");
            returnValue.TanDelta2 = ValueFinderDTLC.GetValueAsDouble(ref source, "allaveragetd2");
            return returnValue;
        }

        #endregion Static
    }
}
