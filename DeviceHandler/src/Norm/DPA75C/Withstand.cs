/*
 * Produces the report sections of a withstand-voltage measurement, once as PDF table rows and once
 * as plain text, from a source string whose values are read by key through ValueFinder and
 * ValueFinderDPA. The settings part fills rows of a table the caller has already created. The
 * test-value part first lists the configured voltage steps (keys step0 to step9) and draws a rule.
 * It then adds temperature, one block per recorded step (measstep0 up to the measser count), an
 * optional footnote for starred voltages and a closing evaluation line. The text methods follow
 * the same order and conditions as the PDF ones, and no chart is produced.
 */
using System;
using System.Linq;

using ceTe.DynamicPDF.PageElements;
using ceTe.DynamicPDF;
using ceTe.DynamicPDF.PageElements.Charting;
using DeviceHandler.DynamicPDF;
using DeviceHandler.ValueFinder;
using static DeviceHandler.Originator;

namespace DeviceHandler.Norm.DPA75C
{
    class Withstand : NormDPA75C
    {
        /// <summary>
        /// Writes into rows that already exist in tableInfo, taking them in order by index, so the
        /// table must hold at least eight rows, or nine when the template row is printed. Cells are
        /// appended to whatever those rows already hold, mostly three per row (label, value, unit).
        /// </summary>
        public override void AddStandardSpecific(string source, TableInfo tableInfo)
        {
            int rowNr = 0;

            DeviceHandler.DynamicPDF.RowInfo row = tableInfo.Rows[rowNr++];
            // standard specific
            row.Cells.Add(new CellInfo(LangHandAss.StandardSpecific) { ColumnSpan = 3, Font = PDFContentGenerator.GetBoldFont() });
            row = tableInfo.Rows[rowNr++];
            // Pause:
            row.Cells.Add(new CellInfo(LangHandAss.Pause + ":") { ColumnSpan = 3 });
            //.......First
            row = tableInfo.Rows[rowNr++];
            row.Cells.Add(new CellInfo(LangHandAss.First + ":") { Indent = 11.34f });
            row.Cells.Add(new CellInfo(Norm.GetMinutes(ValueFinder.ValueFinder.GetValue(source, "pause1")).ToString(), true));
            row.Cells.Add(new CellInfo(LangHandAss.Min));
            // rate of rise
            row = tableInfo.Rows[rowNr++];
            row.Cells.Add(new CellInfo(LangHandAss.RateOfRise + ":"));
            // Rate of rise is shown with one decimal, e.g. 2 becomes "2.0", while max output
            // voltage below uses default double formatting.
            row.Cells.Add(new CellInfo(ValueFinderDPA.GetValueAsDouble(ref source, "rateofrise").ToString("0.0"), true));
            row.Cells.Add(new CellInfo(LangHandAss.KVS));
            // number of tests
            row = tableInfo.Rows[rowNr++];
            row.Cells.Add(new CellInfo(LangHandAss.Number + ":"));
            row.Cells.Add(new CellInfo(ValueFinder.ValueFinder.GetValue(source, "numoftests"), true));
            // An empty third cell keeps the row at three cells, since the number of tests has no
            // unit.
            row.Cells.Add(new CellInfo());
            // Max Output Voltage
            row = tableInfo.Rows[rowNr++];
            row.Cells.Add(new CellInfo(LangHandAss.MaxOutputVoltage + ":"));
            row.Cells.Add(new CellInfo(ValueFinderDPA.GetValueAsDouble(ref source, "maxoutvolt").ToString(), true));
            row.Cells.Add(new CellInfo(LangHandAss.KV));
            // withstand
            row = tableInfo.Rows[rowNr++];
            row.Cells.Add(new CellInfo(LangHandAss.WithstandVoltage + ":"));
            // The withstand row reads Yes regardless of the source.
            row.Cells.Add(new CellInfo(LangHandAss.Yes));



            row.Cells.Add(new CellInfo());
            // This row is taken even when permanentstirrer is not "1", in which case it keeps
            // whatever the caller put there, so the template row always lands on the following
            // index.
            row = tableInfo.Rows[rowNr++];
            if (ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1")
            {
                row.Cells.Add(new CellInfo(LangHandAss.ContinuousStirring));
            }
            // The template row needs both a method other than "0" and readonly equal to "0";
            // otherwise the rows end after the stirring row.
            if (ValueFinder.ValueFinder.GetValue(source, "method") != "0" &&
                ValueFinder.ValueFinder.GetValue(source, "readonly") == "0")
            {
                row = tableInfo.Rows[rowNr++];
                row.Cells.Add(new CellInfo(LangHandAss.Template));
                string method = ValueFinder.ValueFinder.GetValue(source, "method");
                row.Cells.Add(new CellInfo(Norm.GetNormName(method), method != "1") { ColumnSpan = 3 });
            }
        }



        /// <summary>
        /// The step area and a rule are added straight to mainTable before this method builds the
        /// test-value table, which it returns instead of adding.
        /// </summary>
        public override TableInfo GenerateTestValueArea(string source, Table2 mainTable)
        {
            // ----------------------------
            // Add all Spannung-sweight Steps

            AddWithstandStepArea(source, mainTable);

            // Add a line
            PDFContentGenerator.AddHr(mainTable);

            
            // ----------------------------
            TableInfo tableInfo = new TableInfo();
            // Three columns: label, right-aligned value and unit; every row below follows that
            // order or spans all three.
            tableInfo.Columns.Add(new ColumnInfo(170.1f));
            tableInfo.Columns.Add(new ColumnInfo(28.35f) { Align = ceTe.DynamicPDF.TextAlign.Right });
            tableInfo.Columns.Add(new ColumnInfo(28.35f));
            // TestValues:
            DeviceHandler.DynamicPDF.RowInfo row = new DeviceHandler.DynamicPDF.RowInfo();
            row.Cells.Add(new CellInfo(LangHandAss.TestValues) { ColumnSpan = 3, Font = PDFContentGenerator.GetBoldFont() });
            tableInfo.Rows.Add(row);

            #region if no Spawnung-Sweight
            bool IsWithstandPrinted = true;
            // The measser value is read only to see whether the lookup throws. If it does, the
            // table holds just the title and a cancelled-before-first-test line, and temperature,
            // steps and evaluation are skipped.
            try
            {
                ValueFinder.ValueFinder.GetValue(source, "measser");
            }
            catch
            {
                IsWithstandPrinted = false;
            }
            if(!IsWithstandPrinted)
            {
                row = new DeviceHandler.DynamicPDF.RowInfo();
                row.Cells.Add(new CellInfo(LangHandAss.MeasurementCanceldBeforFirstTest) { ColumnSpan = 3 });
                tableInfo.Rows.Add(row);
                return tableInfo;
            }
            #endregion
            string temperature = ValueFinder.ValueFinder.GetValue(source, "temperature");
            // Drops the last character of the temperature string, e.g. a five-character value
            // keeps its first four; the value must not be empty, as Substring would then throw.
            temperature = temperature.Substring(0, temperature.Length - 1);
            //..............temperature
            row = new RowInfo();
            row.Cells.Add(new CellInfo(LangHandAss.Temperature + ":"));
            // Same condition as the closing evaluation: with stopcause other than "0" the
            // temperature becomes "-.-", but the unit is still printed.
            row.Cells.Add(new CellInfo((ValueFinder.ValueFinder.GetValue(source, "stopcause") == "0") ? temperature : "-.-", true));
            // tempunit "0" selects Celsius; any other value gives Fahrenheit.
            if (ValueFinder.ValueFinder.GetValue(source, "tempunit") == "0")
            {
                row.Cells.Add(new CellInfo(LangHandAss.DegreeCelsius));
            }
            else
            {
                row.Cells.Add(new CellInfo(LangHandAss.DegreeFahrenheit));
            }
            tableInfo.Rows.Add(row);

            // Add steps:
            // how many steps?
            bool printRBM = false;
            int measserCount;
            // If measser does not parse as an integer, measserCount stays 0 and no step blocks are
            // added, but the footnote check and evaluation still run. With measser "3", measstep0
            // to measstep2 are printed as Step 1 to Step 3.
            if (int.TryParse(ValueFinder.ValueFinder.GetValue(source, "measser"), out measserCount))
            {
                for (int i = 0; i < measserCount; i++)
                {
                    AddStep(source, i.ToString(), tableInfo);
                    // Any step with a nonzero RBM classification sets the flag; AddStep marks such
                    // voltages with "*", and one footnote row follows all steps however many are
                    // starred.
                    if (ValueFinderDPA.GetMeasStepXValue(ValueFinderDPA.MeasStepValueXTypes.RBMClassification, ref source,
                      "measstep" + i.ToString()) != 0.0)
                        printRBM = true;
                }
            }
            // Add RBM-Class Tipp if necessary
            if (printRBM)
            {
                // An empty row serves as a spacer before the footnote; the evaluation rows below
                // use the same pattern.
                row = new RowInfo();
                tableInfo.Rows.Add(row);
                row = new RowInfo();
                row.Cells.Add(new CellInfo(LangHandAss.NodeVoltageOutsideTolerance) { ColumnSpan = 3 });
                tableInfo.Rows.Add(row);
            }
            // Print Evalukation, only if he did not cancel
            if (ValueFinder.ValueFinder.GetValue(source, "stopcause") == "0")
            {
                // allevaluation "2" and "3" each add a spacer and a result line; any other value
                // adds nothing, so the table can end right after the steps.
                if (ValueFinder.ValueFinder.GetValue(source, "allevaluation") == "2")
                {
                    row = new DeviceHandler.DynamicPDF.RowInfo();
                    tableInfo.Rows.Add(row);

                    row = new DeviceHandler.DynamicPDF.RowInfo();
                    row.Cells.Add(new CellInfo(LangHandAss.MeasurmentCompletedSuccessfully) { ColumnSpan = 3 });
                    tableInfo.Rows.Add(row);
                }
                else if (ValueFinder.ValueFinder.GetValue(source, "allevaluation") == "3")
                {
                    row = new DeviceHandler.DynamicPDF.RowInfo();
                    tableInfo.Rows.Add(row);

                    row = new DeviceHandler.DynamicPDF.RowInfo();
                    row.Cells.Add(new CellInfo(LangHandAss.MeasurmentIstNotCompletedSuccessfully) { ColumnSpan = 3 });
                    tableInfo.Rows.Add(row);
                }
            }
            else
            {
                // Any stopcause other than "0" adds the cancelled line regardless of
                // allevaluation.
                row = new DeviceHandler.DynamicPDF.RowInfo();
                tableInfo.Rows.Add(row);

                row = new DeviceHandler.DynamicPDF.RowInfo();
                row.Cells.Add(new CellInfo(LangHandAss.MeasurmentWasCancelled) { ColumnSpan = 3 });
                tableInfo.Rows.Add(row);
            }
            return tableInfo;
        }

        /// <summary>
        /// Adds one recorded step: a date row, then a step row holding the voltage when there was
        /// no breakdown, or breakdown, cause, at-voltage and after-seconds rows otherwise. testNr
        /// is the zero-based index as a string, used both for the measstep key and, plus one, for
        /// the label.
        /// </summary>
        private static void AddStep(string source, string testNr, TableInfo tableInfo)
        {
            // Time:
            string time = ValueFinderDPA.GetMeasStepXValue(ValueFinderDPA.MeasStepValueXTypes.Time, ref source,
                "measstep" + testNr).ToString();
            RowInfo row = new RowInfo();
            // The numeric time value is turned into a string and formatted by GetDateAsString with
            // the yyyyMMddHHmmss pattern; the date spans all three columns.
            row.Cells.Add(new CellInfo(ValueFinder.ValueFinder.GetDateAsString(time,
                ValueFinder.ValueFinder.DateTimeFormat.yyyyMMddHHmmss), true) { ColumnSpan = 3 });
            tableInfo.Rows.Add(row);
            // Step nr

            row = row = new RowInfo();
            // why string.Format with format-strings http://forum.indigorose.com/showthread.php?t=20495
            row.Cells.Add(new CellInfo(string.Format("{0} {1}{2}{3}:", LangHandAss.Step, '\u200E', Convert.ToDouble(testNr) + 1, '\u200F')) { Indent = 11.34f });
            tableInfo.Rows.Add(row);

            // fail is compared with the FailTypes values as doubles. A value matching none of No,
            // Up or Down adds neither voltage nor breakdown rows, but still goes on to the At and
            // After rows.
            double fail = ValueFinderDPA.GetMeasStepXValue(ValueFinderDPA.MeasStepValueXTypes.Fail, ref source,
                "measstep" + testNr);
            // work all cases
            if (fail == (double)ValueFinderDPA.FailTypes.No)
            {
                // A nonzero RBM classification prefixes the voltage with "*", which refers to the
                // footnote added by GenerateTestValueArea.
                if (ValueFinderDPA.GetMeasStepXValue(ValueFinderDPA.MeasStepValueXTypes.RBMClassification, ref source,
                  "measstep" + testNr) == 0.0)
                    row.Cells.Add(new CellInfo(ValueFinderDPA.GetMeasStepXValue(ValueFinderDPA.MeasStepValueXTypes.Voltage, ref source,
                    "measstep" + testNr).ToString(), true));
                else
                    row.Cells.Add(new CellInfo("*" + ValueFinderDPA.GetMeasStepXValue(ValueFinderDPA.MeasStepValueXTypes.Voltage, ref source,
                    "measstep" + testNr).ToString(), true));
                row.Cells.Add(new CellInfo(LangHandAss.KV));
            }
            else if (fail == (double)ValueFinderDPA.FailTypes.Up)
            {
                // On a breakdown the step row gets no value cells, so its label is widened over
                // all three columns.
                row.Cells[0].ColumnSpan = 3;

                row = new RowInfo();
                row.Cells.Add(new CellInfo(LangHandAss.Breakdown) { Indent = 11.34f, ColumnSpan = 3 });
                tableInfo.Rows.Add(row);

                row = new RowInfo();
                row.Cells.Add(new CellInfo(LangHandAss.OnRaisingTheVoltage) { Indent = 11.34f, ColumnSpan = 3 });
                tableInfo.Rows.Add(row);
            }
            else if (fail == (double)ValueFinderDPA.FailTypes.Down)
            {
                row.Cells[0].ColumnSpan = 3;
                row = new RowInfo();
                row.Cells.Add(new CellInfo(LangHandAss.Breakdown) { Indent = 11.34f, ColumnSpan = 3 });
                tableInfo.Rows.Add(row);

                row = new RowInfo();
                row.Cells.Add(new CellInfo(LangHandAss.AtWithstandVoltage) { Indent = 11.34f, ColumnSpan = 3 });
                tableInfo.Rows.Add(row);
            }
            // Only on a breakdown print where it happened
            if (fail == (double)ValueFinderDPA.FailTypes.No)
                return;

            // row is the last row added here: the cause row after Up or Down, or the step row
            // itself for an unmatched fail value, which this widens to three columns.
            row.Cells[0].ColumnSpan = 3;
            row = new RowInfo();
            row.Cells.Add(new CellInfo(LangHandAss.At + ":") { Indent = 11.34f });
            // The At row repeats the voltage, starred the same way as in the no-breakdown case.
            if (ValueFinderDPA.GetMeasStepXValue(ValueFinderDPA.MeasStepValueXTypes.RBMClassification, ref source,
              "measstep" + testNr) == 0.0)
                row.Cells.Add(new CellInfo(ValueFinderDPA.GetMeasStepXValue(ValueFinderDPA.MeasStepValueXTypes.Voltage, ref source,
                "measstep" + testNr).ToString(), true));
            else
                row.Cells.Add(new CellInfo("*" + ValueFinderDPA.GetMeasStepXValue(ValueFinderDPA.MeasStepValueXTypes.Voltage, ref source,
                "measstep" + testNr).ToString(), true));
            row.Cells.Add(new CellInfo(LangHandAss.KV));
            tableInfo.Rows.Add(row);

            row = new RowInfo();
            row.Cells.Add(new CellInfo(LangHandAss.After + ":") { Indent = 11.34f });
            row.Cells.Add(new CellInfo(ValueFinderDPA.GetMeasStepXValue(ValueFinderDPA.MeasStepValueXTypes.AfterSeconds, ref source,
                "measstep" + testNr).ToString(), true));
            row.Cells.Add(new CellInfo(LangHandAss.Sec));
            tableInfo.Rows.Add(row);
        }

        /// <summary>
        /// Lists the configured voltage steps in their own table and places it into mainTable,
        /// split over as many mainTable rows as the available height requires.
        /// </summary>
        private static void AddWithstandStepArea(string source, Table2 mainTable)
        {
            // ----------------------------
            TableInfo tableInfo = new TableInfo();
            // Same widths as the test-value table, except that the unit column is indented.
            tableInfo.Columns.Add(new ColumnInfo(170.1f));
            tableInfo.Columns.Add(new ColumnInfo(28.35f) { Align = ceTe.DynamicPDF.TextAlign.Right });
            tableInfo.Columns.Add(new ColumnInfo(28.35f) { Indent = 5.67f });
            // TestValues:
            DeviceHandler.DynamicPDF.RowInfo row = new DeviceHandler.DynamicPDF.RowInfo();
            row.Cells.Add(new CellInfo(LangHandAss.WithstandVoltage) { ColumnSpan = 3, Font = PDFContentGenerator.GetBoldFont() });
            tableInfo.Rows.Add(row);

            // all steps
            for (int i = 0; i < 10; i++)
                if (!AddWithstandStep(source, tableInfo, i))
                {
                    break;
                }

            // The nested table takes the font and size of mainTable's cell default so it matches
            // the surrounding text.
            tableInfo.Font = mainTable.CellDefault.Font;
            tableInfo.FontSize = mainTable.CellDefault.FontSize;
            // ------------------------
            // Now, we have all information from testvalues, we can add them to mainTable
            Table2 inTable = tableInfo.CreateTable();
            // Set double centered border
            inTable.Border.LineStyle = LineStyle.None;
            // Borders and padding are zeroed so the nested table sits flush inside its mainTable
            // cell; text direction follows PDFContentGenerator.RightToLeft.
            inTable.Border.Width = 0.0f;
            inTable.CellDefault.Border.LineStyle = LineStyle.None;
            inTable.CellDefault.Border.Width = 0.0f;
            inTable.CellDefault.Padding.Value = 0.0f;
            inTable.CellDefault.RightToLeft = PDFContentGenerator.RightToLeft;

            // The first piece may use only the height mainTable has left, e.g. a 700-point table
            // already needing 600 leaves 100.
            float restHeight = mainTable.Height - mainTable.GetRequiredHeight();
            inTable.Height = restHeight;

            // Each pass shrinks the piece to its needed height if that is smaller and adds it as a
            // new mainTable row. DynamicPDF's GetOverflowRows then returns the rows that did not
            // fit, now allowed mainTable's full height, and a null result ends the loop after the
            // last piece.
            do
            {
                float needed = inTable.GetRequiredHeight();
                if (needed < inTable.Height)
                {
                    inTable.Height = needed;
                }
                mainTable.Rows.Add().Cells.Add(inTable);
                inTable = inTable.GetOverflowRows(0.0f, 0.0f, inTable.Width, mainTable.Height);

            } while (inTable != null);
        }

        /// <summary>
        /// Returns false when the step key is empty, which ends the caller's loop; otherwise adds a
        /// title row plus voltage and duration rows and returns true.
        /// </summary>
        private static bool AddWithstandStep(string source, TableInfo tableInfo, int stepNr)
        {
            // Check if the case exists
            if (string.IsNullOrEmpty(ValueFinder.ValueFinder.GetValue(source, "step" + stepNr.ToString())))
            {
                return false;
            }

            // Spannung-SweightStep
            DeviceHandler.DynamicPDF.RowInfo row = new DeviceHandler.DynamicPDF.RowInfo();
            // The number is wrapped in direction marks as in AddStep; stepNr 0 is shown as Step 1.
            row.Cells.Add(new CellInfo(LangHandAss.Step + " \u200E" + (stepNr + 1).ToString() + "\u200F") { ColumnSpan = 3 });
            tableInfo.Rows.Add(row);
            // Voltage
            row = new DeviceHandler.DynamicPDF.RowInfo();
            row.Cells.Add(new CellInfo(LangHandAss.StepVoltage + ":") { Indent = 11.34f });
            // The ##0.0 format always shows one decimal and at least one integer digit, e.g. 12.34
            // becomes "12.3".
            row.Cells.Add(new CellInfo(ValueFinderDPA.GetStepXValue(ValueFinderDPA.StepX.Voltage, ref source, "step" + stepNr.ToString()).ToString("##0.0"), true));
            row.Cells.Add(new CellInfo(LangHandAss.KV));
            tableInfo.Rows.Add(row);
            // Duration
            row = new DeviceHandler.DynamicPDF.RowInfo();
            row.Cells.Add(new CellInfo(LangHandAss.Duration + ":") { Indent = 11.34f });
            // The step time is turned into a string and passed through Norm.GetMinutes, as pause1
            // is in the settings section.
            row.Cells.Add(new CellInfo(Norm.GetMinutes(ValueFinderDPA.GetStepXValue(ValueFinderDPA.StepX.Time, ref source,
                "step" + stepNr.ToString()).ToString()).ToString(), true));
            row.Cells.Add(new CellInfo(LangHandAss.Min));
            tableInfo.Rows.Add(row);


            return true;
        }

        public override void AddStandardSpecificTxt(ref string source, ref string content)
        {
            // Main settings text first, then the template text from NormDPA75C, which returns the
            // new content rather than appending through ref.
            AddMainInfoStandardSpecificText(ref source, ref content);
            content = NormDPA75C.AddTemplateInfoStandardSpecificText(source, content);
        }

        protected override void AddMainInfoStandardSpecificText(ref string source, ref string content)
        {
            // Text counterpart of AddStandardSpecific without the template row; labels and values
            // are separated by tabs, and each line ends with CRLF.
            content += LangHandAss.StandardSpecific + "\r\n\r\n";
            //..............Pause:
            content += LangHandAss.Pause + ":" + "\r\n";
            content += "    " + LangHandAss.First + ": \t\t" + Norm.GetMinutes(ValueFinder.ValueFinder.GetValue(source, "pause1")) + "  " + LangHandAss.Min + " " + "\r\n";
            content += LangHandAss.RateOfRise + ": \t\t" + ValueFinderDPA.GetValueAsDouble(ref source, "rateofrise").ToString("0.0") + "  " + LangHandAss.KVS + "\r\n";
            content += LangHandAss.Number + ": \t\t" + ValueFinder.ValueFinder.GetValue(source, "numoftests") + "\r\n";
            //..............Spannung-Sweight
            content += LangHandAss.MaxOutputVoltage + ": \t" + ValueFinderDPA.GetValueAsDouble(ref source, "maxoutvolt").ToString() + "  " + LangHandAss.KV + "\r\n";
            content += LangHandAss.WithstandVoltage + ": \t" + LangHandAss.Yes + "\r\n";


            if (ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1")
            {
                content += LangHandAss.ContinuousStirring + " " + "\r\n";
            }
        }

        /// <summary>
        /// Text counterpart of GenerateTestValueArea in the same order: step list, rule,
        /// temperature, per-step blocks, optional footnote and evaluation.
        /// </summary>
        public override void GenerateTestValueAreaTxt(ref string source, ref string content)
        {
            AddWithstandStepAreaTxt(ref source, ref content);

            // Add a line
            TxtContentGenerator.AddHr(ref content);

            
            #region Test-Values

            content += LangHandAss.TestValues + "\r\n\r\n";
            string temperature;

            #region if no Spawnung-Sweight
            bool IsWithstandPrinted = true;
            // As in the PDF path, a throwing measser lookup leads to only the
            // cancelled-before-first-test line, here with a trailing period.
            try
            {
                ValueFinder.ValueFinder.GetValue(source, "measser");
            }
            catch
            {
                IsWithstandPrinted = false;
            }
            if (!IsWithstandPrinted)
            {
                content += "\r\n\r\n" + LangHandAss.MeasurementCanceldBeforFirstTest + "." + "\r\n";
                return;
            }
            #endregion

            temperature = ValueFinder.ValueFinder.GetValue(source, "temperature");
            // Same last-character trim and non-empty requirement as in GenerateTestValueArea.
            temperature = temperature.Substring(0, temperature.Length - 1);
            //..............Temp
            content += LangHandAss.Temperature + ": \t\t";
            if (ValueFinder.ValueFinder.GetValue(source, "stopcause") == "0")
                content += temperature + " ";
            else
                content += "-.-" + " ";
            if (ValueFinder.ValueFinder.GetValue(source, "tempunit") == "0")
            {
                content += LangHandAss.DegreeCelsius + "\r\n\r\n";
            }
            else
            {
                content += LangHandAss.DegreeFahrenheit + "\r\n\r\n";
            }
            //................
            bool measStepVoltOutsideToleranceFound = false;
            int measserCount;
            // An unparsable measser again yields no step blocks, while the footnote check and
            // evaluation lines still follow.
            if (int.TryParse(ValueFinder.ValueFinder.GetValue(source, "measser"), out measserCount))
            {
                for (int i = 0; i < measserCount; i++)
                {
                    AddStepTxt(ref source, i.ToString(), ref content);
                    if (ValueFinderDPA.GetMeasStepXValue(ValueFinderDPA.MeasStepValueXTypes.RBMClassification, ref source,
                        "measstep" + i.ToString()) != 0.0)
                        measStepVoltOutsideToleranceFound = true;
                }
            }
            if (measStepVoltOutsideToleranceFound)
            {
                content += "\r\n";
                content += LangHandAss.NodeVoltageOutsideTolerance + "\r\n";
                content += "\r\n";
            }
            if (ValueFinder.ValueFinder.GetValue(source, "stopcause") == "0")
            {
                if (ValueFinder.ValueFinder.GetValue(source, "allevaluation") == "2")
                {
                    content += "\r\n\r\n" + LangHandAss.MeasurmentCompletedSuccessfully + "\r\n";
                }
                else if (ValueFinder.ValueFinder.GetValue(source, "allevaluation") == "3")
                {
                    content += "\r\n\r\n" + LangHandAss.MeasurmentIstNotCompletedSuccessfully + "\r\n";
                }
            }
            else
            {
                content += "\r\n\r\n" + LangHandAss.MeasurmentWasCancelled + "\r\n";
            }
            #endregion
        }

        /// <summary>
        /// Text form of AddStep; the step label carries no direction marks, and the label line ends
        /// in tabs so the voltage or a line break follows on it.
        /// </summary>
        private static void AddStepTxt(ref string source, string testNr, ref string content)
        {
            // Time:
            string time = ValueFinderDPA.GetMeasStepXValue(ValueFinderDPA.MeasStepValueXTypes.Time, ref source,
                "measstep" + testNr).ToString();
            content += ValueFinder.ValueFinder.GetDateAsString(time,
                ValueFinder.ValueFinder.DateTimeFormat.yyyyMMddHHmmss) + "\r\n";

            content += string.Format("    {0} {1}:\t\t", LangHandAss.Step, Convert.ToDouble(testNr) + 1);

            double fail = ValueFinderDPA.GetMeasStepXValue(ValueFinderDPA.MeasStepValueXTypes.Fail, ref source,
                "measstep" + testNr);

            // work all cases
            if (fail == (double)ValueFinderDPA.FailTypes.No)
            {
                if (ValueFinderDPA.GetMeasStepXValue(ValueFinderDPA.MeasStepValueXTypes.RBMClassification, ref source,
                  "measstep" + testNr) == 0.0)
                    content += string.Format("{0} {1}\r\n", ValueFinderDPA.GetMeasStepXValue(ValueFinderDPA.MeasStepValueXTypes.Voltage, ref source,
                    "measstep" + testNr), LangHandAss.KV);
                else
                    content += "*" + string.Format("{0} {1}\r\n", ValueFinderDPA.GetMeasStepXValue(ValueFinderDPA.MeasStepValueXTypes.Voltage, ref source,
                    "measstep" + testNr), LangHandAss.KV);
            }
            else if (fail == (double)ValueFinderDPA.FailTypes.Up)
            {
                content += "\r\n    " + LangHandAss.Breakdown + "\r\n";
                content += "    " + LangHandAss.OnRaisingTheVoltage + "\r\n";
            }
            else if (fail == (double)ValueFinderDPA.FailTypes.Down)
            {
                content += "\r\n    " + LangHandAss.Breakdown + "\r\n";
                content += "    " + LangHandAss.AtWithstandVoltage + "\r\n";
            }
            // Only on a breakdown print where it happened
            if (fail == (double)ValueFinderDPA.FailTypes.No)
                return;

            // For an unmatched fail value no line break was written, so this At line continues the
            // step line.
            content += "    " + LangHandAss.At + ":\t\t\t";

            if (ValueFinderDPA.GetMeasStepXValue(ValueFinderDPA.MeasStepValueXTypes.RBMClassification, ref source,
                "measstep" + testNr) == 0.0)
                content += string.Format("{0} {1}\r\n", ValueFinderDPA.GetMeasStepXValue(ValueFinderDPA.MeasStepValueXTypes.Voltage, ref source,
                "measstep" + testNr), LangHandAss.KV);
            else
                content += "*" + string.Format("{0} {1}\r\n", ValueFinderDPA.GetMeasStepXValue(ValueFinderDPA.MeasStepValueXTypes.Voltage, ref source,
                "measstep" + testNr), LangHandAss.KV);

            content += "    " + LangHandAss.After + ":\t\t";
            content += string.Format("{0} {1}\r\n", ValueFinderDPA.GetMeasStepXValue(ValueFinderDPA.MeasStepValueXTypes.AfterSeconds, ref source,
                "measstep" + testNr), LangHandAss.Sec);
        }

        private static void AddWithstandStepAreaTxt(ref string source, ref string content)
        {
            content += LangHandAss.WithstandVoltage + "\r\n\r\n";
            // Any exception from a step lookup ends the loop silently, and text already appended
            // stays in content. Here no empty-value check is made, so the list ends only on an
            // exception or after ten steps.
            try
            {
                for (int i = 0; i < 10; i++)
                    AddWithstandStepTxt(ref source, ref content, i);
            }
            catch
            {
            }
        }

        private static void AddWithstandStepTxt(ref string source, ref string content, int stepNr)
        {
            // Reading the step key first means a lookup that throws here stops the caller's loop
            // before any text for this step is written.
            string first = ValueFinder.ValueFinder.GetValue(source, "step" + stepNr.ToString());
            
            content += string.Format("{0} {1}\r\n", LangHandAss.Step, (stepNr + 1));
            content += "    " + LangHandAss.StepVoltage + ":\t";
            content += string.Format("{0} {1}\r\n", ValueFinderDPA.GetStepXValue(ValueFinderDPA.StepX.Voltage, ref source, "step" + stepNr.ToString()), LangHandAss.KV);
            content += "    " + LangHandAss.Duration + ":\t\t";
            content += string.Format("{0} {1}\r\n", Norm.GetMinutes(ValueFinderDPA.GetStepXValue(ValueFinderDPA.StepX.Time, ref source,
                "step" + stepNr.ToString()).ToString()), LangHandAss.Min);
        }

        public override Chart GenerateChart(string source)
        {
            // No chart is produced for this measurement; callers receive null.
            return null;
        }

    }
}
