/*
 * Produces the device-specific parts of a measurement report in two forms: PDF table layouts and
 * tab-aligned plain text, both read key by key from one source string through Norm.GetValue and
 * ValueFinderDPA. The PDF path fills TableInfo rows for calibration, measurement info,
 * standard-specific settings and test values, and builds a line chart of each filling's test
 * values in kV. The text path appends the same information to a ref string.
 * AddMeasurementCalibration inserts a spacer cell into every row and adds the right-hand columns.
 * AddStandardSpecific writes into rows that must already exist, reading them by index. Flags in
 * the source such as measreshandle, stopcause, readonly and permanentstirrer choose which rows and
 * lines appear.
 */
using System;
using System.Linq;
using ceTe.DynamicPDF.PageElements;
using ceTe.DynamicPDF.PageElements.Charting;
using ceTe.DynamicPDF.PageElements.Charting.Axes;
using ceTe.DynamicPDF.PageElements.Charting.Series;
using DeviceHandler.DynamicPDF;
using DeviceHandler.ValueFinder;
using CellInfo = DeviceHandler.DynamicPDF.CellInfo;
using Chart = ceTe.DynamicPDF.PageElements.Charting.Chart;
using ColumnInfo = DeviceHandler.DynamicPDF.ColumnInfo;
using RowInfo = DeviceHandler.DynamicPDF.RowInfo;
using TableInfo = DeviceHandler.DynamicPDF.TableInfo;

namespace DeviceHandler.Norm
{
    /// <summary>
    /// Overrides the base report hooks for this norm; apart from the static installation path,
    /// every method works only on the source string and the table or text passed to it.
    /// </summary>
    internal class NormDPA75C : Norm
    {
        /// <summary>
        /// Directory of the running executable; the electrode pictures are loaded from its Images
        /// subfolder, so those files must sit beside the program.
        /// </summary>
        private static readonly string SoftwareInstallationPath = System.IO.Path.GetDirectoryName(System.Windows.Forms.Application.ExecutablePath);

        #region pdf


        /// <summary>
        /// Adds calibration rows for a three-column layout in this order: two blank rows, the
        /// electrode label with its picture, the row the picture reaches into, the electrode name,
        /// the spacing and the test frequency. The electrode code is read once and drives both the
        /// picture and the name.
        /// </summary>
        protected override void AddCalibrationInfo(string source, TableInfo tableInfo)
        {
            // Each blank row is a single cell spanning all three columns, so the row still covers
            // the table's full width.
            var row = new RowInfo { Cells = { new CellInfo { ColumnSpan = 3 } } };
            tableInfo.Rows.Add(row);

            row = new RowInfo { Cells = { new CellInfo { ColumnSpan = 3 } } };
            tableInfo.Rows.Add(row);

            row = new RowInfo { Cells = { new CellInfo(Originator.LangHandAss.Electrode + ":") } };
            // Kept in a local because it is used twice, once to choose the picture below and once
            // for GetElectrodeName further down.
            var electrode = Norm.GetValue(source, "electrodes");
            Image img = null;
            // Codes 0, 1 and 2 each pick a picture; any other value leaves img null, and the row
            // falls back to an empty two-column cell.
            if (electrode == "0")
                img = new Image(SoftwareInstallationPath + "\\Images\\isoElecMushroom.bmp", 0, 0);
            else if (electrode == "1")
                img = new Image(SoftwareInstallationPath + "\\Images\\isoElecBall.bmp", 0, 0);
            else if (electrode == "2")
                img = new Image(SoftwareInstallationPath + "\\Images\\isoElecClassic.bmp", 0, 0);
            if (img != null)
            {
                // A width of float.MaxValue sets no practical width limit, so the 19.845 height is
                // the bound that sizes the picture.
                img.SetBounds(float.MaxValue, 19.845F);
                // The picture spans two columns and two rows, so it also reaches into the row
                // added right after this one.
                row.Cells.Add(new CellInfo(img)
                {
                    ColumnSpan = 2,
                    RowSpan = 2
                });
            }
            else
                row.Cells.Add(new CellInfo { ColumnSpan = 2 });
            tableInfo.Rows.Add(row);

            // Added directly after the picture row, so this is the row that the picture's RowSpan
            // of 2 extends into.
            row = new RowInfo { Cells = { new CellInfo { ColumnSpan = 3 } } };
            tableInfo.Rows.Add(row);

            // The electrode name sits in the two right-hand columns beneath the picture, with an
            // empty cell in the label column.
            row = new RowInfo
            {
                Cells =
					{
						new CellInfo(),
						new CellInfo(GetElectrodeName(electrode), true) { ColumnSpan = 2 }
					}
            };
            tableInfo.Rows.Add(row);

            // Spacing unit code 0 shows millimetres; any other code shows a double-quote sign as
            // the unit.
            row = new RowInfo
            {
                Cells =
					{
						new CellInfo(Originator.LangHandAss.Distance + ":"),
						new CellInfo( ValueFinderDPA.GetValueAsDouble(ref source, "spacing").ToString(), true),
						new CellInfo(Norm.GetValue(source, "spacingUnit") == "0" ? Originator.LangHandAss.Mm : "\"" )
					}
            };
            tableInfo.Rows.Add(row);

            // The default double.ToString() follows the current culture, so the decimal separator
            // of spacing and frequency depends on the machine settings.
            row = new RowInfo
            {
                Cells =
					{
						new CellInfo(Originator.LangHandAss.TestFrequency + ":"),
						new CellInfo( ValueFinderDPA.GetValueAsDouble(ref source, "frequency").ToString(), true),
						new CellInfo(Originator.LangHandAss.Hz)
					}
            };
            tableInfo.Rows.Add(row);
        }

        /// <summary>
        /// Takes the table built by the base class and widens it to seven columns: a left block of
        /// three, one spacer and a right block of three. An empty cell inserted into every existing
        /// row turns the spacer column into a real column.
        /// </summary>
        public override TableInfo AddMeasurementCalibration(String source)
        {
            var tableInfo = base.AddMeasurementCalibration(source);

            // Left block: a label column, a right-aligned value column and an indented unit
            // column. The fourth column added here is the spacer.
            tableInfo.Columns.Add(new ColumnInfo(113.4F));
            tableInfo.Columns.Add(new ColumnInfo(85.05F) { Align = ceTe.DynamicPDF.TextAlign.Right });
            tableInfo.Columns.Add(new ColumnInfo(28.35F) { Indent = 5.67F });
            tableInfo.Columns.Add(new ColumnInfo(28.35F));

            // Rows from the base class already hold their left-block cells. The inserted empty
            // cell goes after them, so cells appended to these rows later land in the right block.
            foreach (var row in tableInfo.Rows)
            {
                // Reset for each row; the lambda below decrements it once for each cell it
                // inspects.
                var columns = 3;
                // TakeWhile ignores the cells themselves and only counts down from 3, so listPos
                // is the smaller of 3 and the row's cell count. A row with three cells gets the
                // spacer at index 3. A row with one cell spanning three columns gets it at index
                // 1, because cells are counted rather than spanned columns.
                var listPos = row.Cells.TakeWhile(x => columns-- > 0).Count();
                row.Cells.Insert(listPos, new CellInfo());
            }


            // Right-block columns for the cells appended to these rows afterwards; the value
            // column here is narrower than the left block's.
            tableInfo.Columns.Add(new ColumnInfo(113.4F));
            tableInfo.Columns.Add(new ColumnInfo(56.7F) { Align = ceTe.DynamicPDF.TextAlign.Right });
            tableInfo.Columns.Add(new ColumnInfo(28.35F) { Indent = 5.67F });

            return tableInfo;
        }

        /// <summary>
        /// Adds the heading, a protocol-name line, the sample number and a final line naming the
        /// standard or method; the last line depends on the readonly and method flags.
        /// </summary>
        protected override void AddMeasurementInfo(string source, TableInfo tableInfo)
        {
            var row = new RowInfo
            {
                Cells =
					{
						new CellInfo(Originator.LangHandAss.MeasurmentInformation) {Font = PDFContentGenerator.GetBoldFont(), ColumnSpan = 3}
					}
            };
            tableInfo.Rows.Add(row);

            // The dotted text is a placeholder in place of a value, set in the neutral font and
            // spanning the value and unit columns.
            row = new RowInfo
            {
                Cells =
					{
						new CellInfo(Originator.LangHandAss.ProtocolName + ":"),
						new CellInfo("................................."){ColumnSpan = 2, Font = PDFContentGenerator.GetNeutralFont()}
					}
            };
            tableInfo.Rows.Add(row);

            // Uses probenr when it has text and falls back to meas when probenr is empty; for
            // example, probenr "" with meas "17" shows 17.
            row = new RowInfo
            {
                Cells =
					{
						new CellInfo(Originator.LangHandAss.SampleNumber + ":"),
						new CellInfo( Norm.GetValue(source, "probenr") == "" ? Norm.GetValue(source, "meas") :  Norm.GetValue(source, "probenr"), true) {ColumnSpan = 2}
					}
            };
            tableInfo.Rows.Add(row);

            // With readonly 1 and method 1 the result is a blank row followed by a QuickTest row.
            // Readonly 1 with any other method gives Standard:, and any other readonly value gives
            // UserDefined:.
            row = new RowInfo();
            if (Norm.GetValue(source, "readonly") == "1")
            {
                if (Norm.GetValue(source, "method") == "1")
                {
                    // In the quick-test case, the blank row is added here and a fresh row is
                    // started, so this branch produces two rows.
                    row.Cells.Add(new CellInfo {ColumnSpan = 3});
                    tableInfo.Rows.Add(row);
                    row = new RowInfo();
                    row.Cells.Add(new CellInfo(Originator.LangHandAss.QuickTest));
                }
                else
                {
                    row.Cells.Add(new CellInfo(Originator.LangHandAss.Standard + ":"));
                }
            }
            else
            {
                row.Cells.Add(new CellInfo(Originator.LangHandAss.UserDefined + ":"));
            }


            // The quick-test condition, negated: only the quick-test row leaves its value cell
            // empty, and every other case shows the norm value.
            if (!(Norm.GetValue(source, "readonly") == "1" && Norm.GetValue(source, "method") == "1"))
            {
                row.Cells.Add(new CellInfo(Norm.GetValue(source, "norm"), true) {ColumnSpan = 2});
            }
            else
            {
                row.Cells.Add(new CellInfo {ColumnSpan = 2});
            }


            tableInfo.Rows.Add(row);
        }

        /// <summary>
        /// Maps the electrode code to a standard designation. Any code other than 0, 1 or 2,
        /// including an empty one, gives the localised unknown-electrode text. Virtual, so a
        /// derived norm can supply other names.
        /// </summary>
        protected virtual string GetElectrodeName(String elec)
        {
            if (elec == "0")
                return "IEC156 Fig. II";
            if (elec == "1")
                return "IEC156 Fig. I";
            if (elec == "2")
                return "ASTM D 877";
            return Originator.LangHandAss.UnknownElectrodes;
        }

        /// <summary>
        /// Appends the standard-specific block into existing rows of tableInfo, taken by index from
        /// row 0. The block needs 9 rows, or 10 when testinfinite is 1, because exactly one of the
        /// second-stirrer and continuous-stirring lines is printed. Indexing past the last row
        /// fails.
        /// </summary>
        public override void AddStandardSpecific(String source, TableInfo tableInfo)
        {
            // rowNr always holds the next row to fill; each step post-increments it, and the pause
            // helpers return the advanced value.
            var rowNr = 0;

            var row = tableInfo.Rows[rowNr++];
            row.Cells.Add(new CellInfo(Originator.LangHandAss.StandardSpecific)
            {
                ColumnSpan = 3,
                Font = PDFContentGenerator.GetBoldFont()
            });

            // The pause lines use four rows, or five when the second stirrer pause is printed.
            rowNr = AddStandardSpecificPause(source, tableInfo, rowNr);

            row = tableInfo.Rows[rowNr++];
            row.Cells.Add(new CellInfo(Originator.LangHandAss.RateOfRise + ":"));
            // Rate of rise is shown with one decimal, so 2 becomes 2.0.
            row.Cells.Add(new CellInfo( (ValueFinderDPA.GetValueAsDouble(ref source, "rateofrise")).ToString("0.0"), true));
            row.Cells.Add(new CellInfo(Originator.LangHandAss.KVS));

            row = tableInfo.Rows[rowNr++];
            row.Cells.Add(new CellInfo(Originator.LangHandAss.Number + ":"));
            row.Cells.Add(new CellInfo(Norm.GetValue(source, "numoftests"), true));
            // The empty third cell keeps this row at three cells, matching its neighbours.
            row.Cells.Add(new CellInfo());

            row = tableInfo.Rows[rowNr++];
            row.Cells.Add(new CellInfo(Originator.LangHandAss.MaxOutputVoltage + ":"));
            row.Cells.Add(new CellInfo(ValueFinderDPA.GetValueAsDouble(ref source, "maxoutvolt").ToString(), true));
            row.Cells.Add(new CellInfo(Originator.LangHandAss.KV));

            // permanentstirrer 1 adds this line and makes PrintSecondStirrerPause skip its row, so
            // only one of the two lines appears.
            if (Norm.GetValue(source, "permanentstirrer") == "1")
            {
                row = tableInfo.Rows[rowNr++];
                row.Cells.Add(new CellInfo(Originator.LangHandAss.ContinuousStirring) {ColumnSpan = 3});
            }

            if (Norm.GetValue(source, "testinfinite") == "1")
            {
                row = tableInfo.Rows[rowNr++];
                row.Cells.Add(new CellInfo(Originator.LangHandAss.FatigueTest) {ColumnSpan = 3});
            }
        }

        /// <summary>
        /// Calls the pause helpers in print order. Each one takes the current row index and returns
        /// it advanced by the rows it used, so the call order fixes the row order. Virtual, so a
        /// derived norm can drop or add steps.
        /// </summary>
        protected virtual int AddStandardSpecificPause(String source, TableInfo tableInfo, Int32 rowNumber)
        {
            rowNumber = PrintPauseTitle(tableInfo, rowNumber);
            rowNumber = PrintFirstPause(source, tableInfo, rowNumber);
            rowNumber = PrintFirstStirrerPause(source, tableInfo, rowNumber);
            rowNumber = PrintBetweenTestsPause(source, tableInfo, rowNumber);
            rowNumber = PrintSecondStirrerPause(source, tableInfo, rowNumber);
            return rowNumber;
        }

        /// <summary>
        /// Writes the pause heading as one cell across all three columns of a single row.
        /// </summary>
        protected static Int32 PrintPauseTitle(TableInfo tableInfo, Int32 rowNumber)
        {
            var row = tableInfo.Rows[rowNumber++];
            row.Cells.Add(new CellInfo(Originator.LangHandAss.Pause + ":") { ColumnSpan = 3 });

            return rowNumber;
        }

        /// <summary>
        /// Prints the second stirrer pause only when stirring is not permanent; otherwise it uses
        /// no row and returns rowNumber unchanged.
        /// </summary>
        private static Int32 PrintSecondStirrerPause(String source, TableInfo tableInfo, Int32 rowNumber)
        {
            if (Norm.GetValue(source, "permanentstirrer") != "1")
            {
                var row = tableInfo.Rows[rowNumber++];
                row.Cells.Add(new CellInfo(Originator.LangHandAss.StirrerSecond + ":") { Indent = 11.34F });
                // The raw stirrer value goes through Norm.GetMinutes and is shown with the minutes
                // unit.
                row.Cells.Add(new CellInfo(Norm.GetMinutes(Norm.GetValue(source, "stirrer")).ToString(),
                    true));
                row.Cells.Add(new CellInfo(Originator.LangHandAss.Min));
            }

            return rowNumber;
        }

        /// <summary>
        /// Always uses exactly one row; the 11.34 indent places the label under the pause heading.
        /// </summary>
        protected static Int32 PrintBetweenTestsPause(String source, TableInfo tableInfo, Int32 rowNumber)
        {
            var row = tableInfo.Rows[rowNumber++];
            row.Cells.Add(new CellInfo(Originator.LangHandAss.BetweenTests + ":") { Indent = 11.34F });
            row.Cells.Add(new CellInfo(Norm.GetMinutes(Norm.GetValue(source, "pause")).ToString(),
                true));
            row.Cells.Add(new CellInfo(Originator.LangHandAss.Min));

            return rowNumber;
        }

        /// <summary>
        /// Always uses exactly one row, with the first stirrer pause taken from the stirrer1 key.
        /// </summary>
        private static Int32 PrintFirstStirrerPause(String source, TableInfo tableInfo, Int32 rowNumber)
        {
            var row = tableInfo.Rows[rowNumber++];
            row.Cells.Add(new CellInfo(Originator.LangHandAss.StirrerFirst + ":") { Indent = 11.34F });
            row.Cells.Add(new CellInfo(Norm.GetMinutes(Norm.GetValue(source, "stirrer1")).ToString(),
                true));
            row.Cells.Add(new CellInfo(Originator.LangHandAss.Min));

            return rowNumber;
        }

        /// <summary>
        /// Always uses exactly one row, showing the first pause from the pause1 key.
        /// </summary>
        protected static Int32 PrintFirstPause(String source, TableInfo tableInfo, Int32 rowNumber)
        {
            var row = tableInfo.Rows[rowNumber++];
            row.Cells.Add(new CellInfo(Originator.LangHandAss.First + ":") { Indent = 11.34F });
            row.Cells.Add(new CellInfo(Norm.GetMinutes(Norm.GetValue(source, "pause1")).ToString(),
                true));
            row.Cells.Add(new CellInfo(Originator.LangHandAss.Min));

            return rowNumber;
        }

        /// <summary>
        /// Builds a separate three-column results table: a heading, the temperature, one block per
        /// filling, summary lines and a closing status line. Whether measser can be read decides
        /// between the full results and a single cancelled-before-first-test line.
        /// </summary>
        public override TableInfo GenerateTestValueArea(String source, Table2 mainTable)
        {
            var tableInfo = new TableInfo()
            {
                Columns =
					{
						new ColumnInfo(170.1F),
						new ColumnInfo(28.35F) {Align = ceTe.DynamicPDF.TextAlign.Right},
						new ColumnInfo(28.35F)
					}
            };

            var row = new RowInfo
            {
                Cells =
					{
						new CellInfo(Originator.LangHandAss.TestValues) { ColumnSpan = 3, Font = PDFContentGenerator.GetBoldFont() },
					}
            };
            tableInfo.Rows.Add(row);

            // Only a thrown exception matters here: if reading measser fails, the measurement
            // counts as cancelled before its first test.
            bool measserExists = true;
            try
            {
                Norm.GetValue(source, "measser");
            }
            catch
            {
                measserExists = false;
            }
            if (measserExists)
            {
                var temperature = Norm.GetValue(source, "temperature");
                // Drops the last character of the stored temperature, so a five-character value
                // keeps its first four; an empty value would make Substring throw.
                temperature = temperature.Substring(0, temperature.Length - 1);
                // stopcause 0 shows the temperature, and any other cause shows -.- instead.
                // tempunit 0 means Celsius, and anything else means Fahrenheit.
                row = new RowInfo
                {
                    Cells =
						{
							new CellInfo(Originator.LangHandAss.Temperature + ":"),
							new CellInfo(Norm.GetValue(source, "stopcause") == "0" ? temperature : "-.-", true),
							new CellInfo(Norm.GetValue(source, "tempunit") == "0" ?
								Originator.LangHandAss.DegreeCelsius : Originator.LangHandAss.DegreeFahrenheit)
						}
                };
                tableInfo.Rows.Add(row);
                Int32 chargeCount;

                // If measser cannot be parsed, chargeCount stays 0, so no filling blocks are
                // written but the summary checks below still run.
                Int32.TryParse(Norm.GetValue(source, "measser"), out chargeCount);

                for (var i = 0; i < chargeCount; ++i)
                {
                    AddCharge(source, i, tableInfo);
                }

                // The totals are skipped for a single filling because AddCharge has already
                // written that filling's averages.
                if (Norm.GetValue(source, "stopcause") == "0")
                {
                    if (Norm.GetValue(source, "measser") != "1")
                    {
                        AddGeneralValueInformation(source, tableInfo);
                    }

                    // Any marking mode other than 0 adds a blank row and the legend explaining the
                    // asterisk markers.
                    if (Norm.GetValue(source, "measreshandle") != "0")
                    {
                        row = new RowInfo
                        {
                            Cells =
							{
								new CellInfo {ColumnSpan = 3}
							}
                        };
                        tableInfo.Rows.Add(row);
                        row = new RowInfo
                        {
                            Cells =
							{
								new CellInfo(Originator.LangHandAss.MeasurmentValuesMarkedWith)  { ColumnSpan = 3 }
							}
                        };
                        tableInfo.Rows.Add(row);
                    }
                }

                // allevaluation 2 adds a success line and 3 a failure line, each after a blank
                // row; other values add nothing. A non-zero stopcause adds the cancelled line
                // instead.
                if (Norm.GetValue(source, "stopcause") == "0")
                {
                    if (Norm.GetValue(source, "allevaluation") == "2")
                    {
                        row = new RowInfo();
                        tableInfo.Rows.Add(row);
                        row = new RowInfo
                        {
                            Cells =
							{
								new CellInfo(Originator.LangHandAss.MeasurmentCompletedSuccessfully) {ColumnSpan = 3}
							}
                        };
                        tableInfo.Rows.Add(row);
                    }
                    else if (Norm.GetValue(source, "allevaluation") == "3")
                    {
                        row = new RowInfo();
                        tableInfo.Rows.Add(row);
                        row = new RowInfo
                        {
                            Cells =
							{
								new CellInfo(Originator.LangHandAss.MeasurmentIstNotCompletedSuccessfully) {ColumnSpan = 3}
							}
                        };
                        tableInfo.Rows.Add(row);
                    }
                }
                else
                {
                    row = new RowInfo();
                    tableInfo.Rows.Add(row);
                    row = new RowInfo
                    {
                        Cells =
						{
							new CellInfo(Originator.LangHandAss.MeasurmentWasCancelled) {ColumnSpan = 3}
						}
                    };
                    tableInfo.Rows.Add(row);
                }
            }
            else
            {
                row = new RowInfo
                {
                    Cells =
					{
						new CellInfo(Originator.LangHandAss.MeasurementCanceldBeforFirstTest) {ColumnSpan = 3}
					}
                };
                tableInfo.Rows.Add(row);
            }

            return tableInfo;
        }

        /// <summary>
        /// Adds one filling's rows: an optional heading, one row per test with marker and prefix,
        /// an out-of-tolerance note, the filling's averages and a norm-error message. chargeNr is
        /// zero-based and forms keys such as MeasSer0Value3.
        /// </summary>
        protected static void AddCharge(String source, Int32 chargeNr, TableInfo tableInfo)
        {
            // Every filling starts with an empty row that separates it from the rows before.
            var row = new RowInfo();
            tableInfo.Rows.Add(row);

            // The filling heading is shown only when measser is not 1, that is, when more than one
            // filling can exist.
            if (Norm.GetValue(source, "measser") != "1")
            {
                row = new RowInfo
                {
                    Cells =
							{
								new CellInfo(Originator.LangHandAss.Filling + " \u200E" + (chargeNr + 1) + "\u200F" ) { ColumnSpan = 3 }
							}
                };
                tableInfo.Rows.Add(row);
            }

            // The number of tests recorded for this filling, which sets how many test rows follow.
            var testCount = Convert.ToInt16(ValueFinderDPA.GetMeasSerXValue(ValueFinderDPA.MeasSerXValueTypes.MeasurementsNumber, ref source, "measSer" + chargeNr));

            // Set when any test is flagged by IsRBMClassification; a single note then follows all
            // the test rows instead of one per test.
            var outOfNorm = false;
            for (var i = 0; i < testCount; ++i)
            {
                string marker, prefix;
                // measreshandle picks the tests that get an asterisk: 0 none, 1 the first, 2 the
                // last, 3 first and last, 4 those equal to the filling's highest value, 5 those in
                // the ignore list. For 3 with four tests, i 0 and 3 are marked. An unknown code
                // throws.
                switch (Norm.GetValue(source, "measreshandle"))
                {
                    case "0":
                        marker = string.Empty;
                        break;
                    case "1":
                        marker = i == 0 ? "*" : string.Empty;
                        break;
                    case "2":
                        // The marker goes on the last test of the filling: i is zero-based here,
                        // so i + 1 equals testCount only on the final row.
                        marker = i + 1 == testCount ? "*" : string.Empty;
                        break;
                    case "3":
                        marker = i == 0 || i + 1 == testCount ? "*" : string.Empty;
                        break;
                    // The comparison is equality with the highest value, so every test tied at
                    // that value is marked.
                    case "4":
                        marker = (ValueFinderDPA.GetConcreteTestValue(ref source,
                            "MeasSer" + chargeNr + "Value" + i) == ValueFinderDPA.GetHighestValueInCharge(ref source, chargeNr)) ? "*" : string.Empty;
                        break;
                    case "5":
                        // A null ignore list marks no test.
                        var indexes = ValueFinderDPA.GetIgnoreIndexes(source, chargeNr);
                        marker = (indexes != null && indexes.Contains(i)) ? "*" : string.Empty;
                        break;
                    default:
                        throw new Exception(Originator.LangHandAss.UnknownMeasResHandle);
                }
                // The space keeps the marker apart from the test number, giving a label such as
                // Test 2 *:.
                if (!string.IsNullOrEmpty(marker))
                {
                    marker = " " + marker;
                }
                // The prefix combines two checks: > when GetGotTrueMeasurement is false and * when
                // IsRBMClassification is true. The result is empty, >, * or *>, and any * also
                // sets outOfNorm.
                if (ValueFinderDPA.GetGotTrueMeasurement(ref source, "MeasSer" + chargeNr + "Value" + i))
                {
                    if (!ValueFinderDPA.IsRBMClassification(ref source, "MeasSer" + chargeNr + "Value" + i))
                        prefix = string.Empty;
                    else
                    {
                        outOfNorm = true;
                        prefix = "*";
                    }
                }
                else
                {
                    if (!ValueFinderDPA.IsRBMClassification(ref source, "MeasSer" + chargeNr + "Value" + i))
                        prefix = ">";
                    else
                    {
                        outOfNorm = true;
                        prefix = "*>";
                    }
                }
                // The value uses the #0.0 format, so 12 prints as 12.0 and 0.5 as 0.5.
                row = new RowInfo
                {
                    Cells =
						{
							new CellInfo(Originator.LangHandAss.Test + " \u200E" + (i + 1) + "\u200F" + marker + ":"),
							new CellInfo(prefix + ValueFinderDPA.GetConcreteTestValue(ref source, "MeasSer" + chargeNr + "Value" + i).ToString("#0.0"), true),
							new CellInfo(Originator.LangHandAss.KV)
						}
                };
                tableInfo.Rows.Add(row);
            }
            // A blank row followed by the note in the first cell, with two empty cells to fill the
            // row.
            if (outOfNorm)
            {
                row = new RowInfo
                {
                    Cells =
						{
							new CellInfo {ColumnSpan = 3}
						}
                };
                tableInfo.Rows.Add(row);
                row = new RowInfo
                {
                    Cells =
						{
							new CellInfo(Originator.LangHandAss.NodeVoltageOutsideTolerance),
							new CellInfo(),
							new CellInfo()
						}
                };
                tableInfo.Rows.Add(row);
            }

            // The per-filling averages appear only when that filling's average is non-zero and
            // measser is not 0.
            if (ValueFinderDPA.GetMeasSerXValue(ValueFinderDPA.MeasSerXValueTypes.Average, ref source, "measser" + chargeNr) != 0 && Norm.GetValue(source, "measser") != "0")
                AddGeneralValueInformationOneSeries(source, tableInfo, chargeNr.ToString());

            // NormError codes 1 to 10 each select a message, with codes 3 and 4 showing the same
            // text. A non-zero code outside that range adds only the blank row.
            var err = ValueFinderDPA.GetMeasSerXValue(ValueFinderDPA.MeasSerXValueTypes.NormError, ref source, "MeasSer" + chargeNr);
            if (err != 0)
            {
                row = new RowInfo();
                tableInfo.Rows.Add(row);

                string text = null;
                if (err == 1)
                {
                    text = Originator.LangHandAss.TheTestResultIsWithinThe95ExpectedRange;
                }
                else if (err == 2)
                {
                    text = Originator.LangHandAss.Range120OfMeanValue;
                }
                else if (err == 3)
                {
                    text = Originator.LangHandAss.Range92OfMeanValue;
                }
                else if (err == 4)
                {
                    text = Originator.LangHandAss.Range92OfMeanValue;
                }
                else if (err == 5)
                {
                    text = Originator.LangHandAss.TestCriterionSingleOperationPrecision;
                }
                else if (err == 6)
                {
                    text = Originator.LangHandAss.TheCriterionMultilaborityPrecision;
                }
                else if (err == 7)
                {
                    text = Originator.LangHandAss.OverAllRangeGreater151;
                }
                else if (err == 8)
                {
                    text = Originator.LangHandAss.SmGreater20;
                }
                else if (err == 9)
                {
                    text = Originator.LangHandAss.NeedAnOtherFilling;
                }
                else if (err == 10)
                {
                    text = Originator.LangHandAss.AvgValueOfStandardDeviationGreater10;
                }
                if (text != null)
                {
                    row = new RowInfo
                    {
                        Cells =
						{
							new CellInfo(text) {ColumnSpan = 3}
						}
                    };
                    tableInfo.Rows.Add(row);
                }
                // Compares the one-based filling number with measser and adds the
                // additional-filling note when this filling is not the last. For measser 3 and
                // chargeNr 0, "1" differs from "3", so the note is added. This check runs only
                // when err is non-zero.
                if ((Convert.ToInt16(chargeNr) + 1).ToString() != Norm.GetValue(source, "MeasSer"))
                {
                    row = new RowInfo();
                    tableInfo.Rows.Add(row);
                    row = new RowInfo
                    {
                        Cells =
							{
								new CellInfo(Originator.LangHandAss.AdditionalFilling) { ColumnSpan = 3 }
							}
                    };
                    tableInfo.Rows.Add(row);
                }
            }
        }

        /// <summary>
        /// With measser 1, this shows the averages of series 0. Otherwise it shows totals across
        /// fillings from allaverage, alldeviation and allratio. Virtual, so a derived norm can
        /// change the summary.
        /// </summary>
        protected virtual void AddGeneralValueInformation(String source, TableInfo tableInfo)
        {
            bool multi = Norm.GetValue(source, "measser") != "1";
            if (!(multi))
            {
                AddGeneralValueInformationOneSeries(source, tableInfo, "0");
            }
            else
            {
                var row = new RowInfo();
                tableInfo.Rows.Add(row);
                row = new RowInfo
                {
                    Cells =
						{
							new CellInfo(Originator.LangHandAss.TotalAverage + ":"),
							new CellInfo(ValueFinderDPA.GetValueAsDouble(ref source, "allaverage").ToString("#0.0"), true),
							new CellInfo(Originator.LangHandAss.KV)
						}
                };
                tableInfo.Rows.Add(row);
                row = new RowInfo
                {
                    Cells =
						{
							new CellInfo(Originator.LangHandAss.TotalDeviation + ":"),
							new CellInfo(ValueFinderDPA.GetValueAsDouble(ref source, "alldeviation").ToString("#0.0"), true),
							new CellInfo(Originator.LangHandAss.KV)
						}
                };
                tableInfo.Rows.Add(row);
                // allratio uses the default ToString, while the two totals above are formatted
                // with #0.0.
                row = new RowInfo
                {
                    Cells =
						{
							new CellInfo(Originator.LangHandAss.TotalAvgOfDev + ":"),
							new CellInfo(ValueFinderDPA.GetValueAsDouble(ref source, "allratio").ToString(), true),
							new CellInfo(Originator.LangHandAss.Percent)
						}
                };
                tableInfo.Rows.Add(row);
            }
        }

        /// <summary>
        /// Adds a blank row and then the average, standard deviation and average of standard
        /// deviation for one filling, each looked up under MeasSer plus chargeNr and shown with
        /// #0.0.
        /// </summary>
        private static void AddGeneralValueInformationOneSeries(String source, TableInfo tableInfo, string chargeNr)
        {
            var row = new RowInfo { Cells = { new CellInfo { ColumnSpan = 3 } } };
            tableInfo.Rows.Add(row);

            row = new RowInfo
            {
                Cells =
					{
						new CellInfo(Originator.LangHandAss.AvgValue + ":"),
						new CellInfo(ValueFinderDPA.GetMeasSerXValue(
							ValueFinderDPA.MeasSerXValueTypes.Average, ref source, "MeasSer" + chargeNr).ToString("#0.0"), true),
						new CellInfo(Originator.LangHandAss.KV)
					}
            };
            tableInfo.Rows.Add(row);

            row = new RowInfo
            {
                Cells =
					{
						new CellInfo(Originator.LangHandAss.StandardDeviation + ":"),
						new CellInfo(ValueFinderDPA.GetMeasSerXValue(
							ValueFinderDPA.MeasSerXValueTypes.StandardDeviation, ref source, "MeasSer" + chargeNr).ToString("#0.0"), true),
						new CellInfo(Originator.LangHandAss.KV)
					}
            };
            tableInfo.Rows.Add(row);

            row = new RowInfo
            {
                Cells =
					{
						new CellInfo(Originator.LangHandAss.AvgValueOfStandardDeviation + ":"),
						new CellInfo(ValueFinderDPA.GetMeasSerXValue(
							ValueFinderDPA.MeasSerXValueTypes.AverageStandardDeviation, ref source, "MeasSer" + chargeNr).ToString("#0.0")),
						new CellInfo(Originator.LangHandAss.Percent)
					}
            };
            tableInfo.Rows.Add(row);
        }

        /// <summary>
        /// Returns null, meaning no chart, when numoftests is not a number or is 1 or less, when
        /// stopcause is not 0, or when measser is not a number. Otherwise it plots one line series
        /// per filling, with the test index on the x axis.
        /// </summary>
        public override Chart GenerateChart(String source)
        {
            Int32 numberOfTests;
            if (!Int32.TryParse(Norm.GetValue(source, "numoftests"), out numberOfTests))
                return null;
            if (numberOfTests <= 1)
                return null;
            if (Norm.GetValue(source, "stopcause") != "0")
                return null;

            Int32 chargeCount;
            if (!Int32.TryParse(Norm.GetValue(source, "measser"), out chargeCount))
                return null;

            var chart = new Chart(0, 5, 198.45F, 155.925F);

            var xAxis = new IndexedXAxis();

            var yAxis = new NumericYAxis();

            var plotArea = chart.PrimaryPlotArea;

            // The loop stops at the first filling with exactly one measurement, so that filling
            // and every later one are left out of the chart.
            for (var i = 0; i < chargeCount; ++i)
            {
                if (ValueFinderDPA.GetMeasSerXValue(ValueFinderDPA.MeasSerXValueTypes.MeasurementsNumber, ref source, "measser" + i) == 1)
                {
                    break;
                }
                // The series name is a space followed by the one-based filling number.
                var series = new IndexedLineSeries(" " + (i + 1), xAxis, yAxis);

                var chargeValueCount = ValueFinderDPA.GetMeasSerXValue(ValueFinderDPA.MeasSerXValueTypes.MeasurementsNumber, ref source, "measser" + i);

                // The array length is the filling's measurement count, and each value is cast from
                // the looked-up number to Single.
                var values = new Single[(Int32)chargeValueCount];
                var valueKeyPrefix = "measser" + i + "Value";
                for (var j = 0; j < values.Length; ++j)
                {
                    values[j] = (Single)ValueFinderDPA.GetConcreteTestValue(ref source, valueKeyPrefix + j);
                }
                series.Values.Add(values);

                // The first three fillings get their own colour and marker; the fourth and every
                // later filling share red diamonds.
                if (i == 0)
                {
                    series.Color = ceTe.DynamicPDF.RgbColor.SteelBlue;
                    series.Marker = ceTe.DynamicPDF.PageElements.Charting.Marker.GetSquare(5);
                }
                else if (i == 1)
                {
                    series.Color = ceTe.DynamicPDF.RgbColor.Brown;
                    series.Marker = ceTe.DynamicPDF.PageElements.Charting.Marker.GetTriangle(6);
                }
                else if (i == 2)
                {
                    series.Color = ceTe.DynamicPDF.RgbColor.Orange;
                    series.Marker = ceTe.DynamicPDF.PageElements.Charting.Marker.GetCircle(5);
                }
                else
                {
                    series.Color = ceTe.DynamicPDF.RgbColor.Red;
                    series.Marker = ceTe.DynamicPDF.PageElements.Charting.Marker.GetDiamond(5);
                }

                plotArea.Series.Add(series);
            }

            // ChartCalib receives the source, the chart and two captions: nominal voltage in kV
            // and the test label.
            ChartCalib(source, chart, Originator.LangHandAss.NominalVoltage + " " + Originator.LangHandAss.KV, Originator.LangHandAss.Test);

            return chart;
        }

        /// <summary>
        /// The y-axis tick step grows with the highest value in the measurement. A highest value of
        /// 35 is above 30 and at most 40, so the step is 10; any value above 80 gives 20.
        /// </summary>
        protected override float GetMajorTick(String source)
        {
            var val = ValueFinderDPA.GetHighestValueInMeasurement(ref source);

            if (val <= 10) return 3;

            if (val <= 30) return 8;
            if (val <= 40) return 10;
            if (val <= 50) return 12;
            if (val <= 60) return 14;
            if (val <= 70) return 16;
            if (val <= 80) return 18;
            return 20;
        }

        /// <summary>
        /// The top of the y axis is the highest value plus one tick step, so the highest point sits
        /// below the edge; for example, 35 + 10 = 45.
        /// </summary>
        protected override float YAxisCalib(String source)
        {
            return (float)ValueFinderDPA.GetHighestValueInMeasurement(ref source) + GetMajorTick(source);
        }

        #endregion

        #region txt

        /// <summary>
        /// Text form of the calibration block: the electrode name, the spacing in mm or with a
        /// double-quote sign depending on spacingUnit, and the frequency in Hz. There is no picture
        /// and no blank lines, and tabs align the values.
        /// </summary>
        protected override void AddTextCalibrationInformation(ref string source, ref string content)
        {
            content += Originator.LangHandAss.Electrode + ": \t\t" + GetElectrodeName(Norm.GetValue(source, "electrodes")) + "\r\n";
            if (Norm.GetValue(source, "spacingUnit") == "0")
                content += Originator.LangHandAss.Distance + ": \t\t" + ValueFinderDPA.GetValueAsDouble(
                    ref source, "spacing").ToString() + " " + Originator.LangHandAss.Mm + "\r\n";
            else
                content += Originator.LangHandAss.Distance + ": \t\t" + ValueFinderDPA.GetValueAsDouble(
                    ref source, "spacing").ToString() + " \"" + "\r\n";
            content += Originator.LangHandAss.TestFrequency + ": " + "\t" + ValueFinderDPA.GetValueAsDouble(
                ref source, "frequency").ToString() + " " + Originator.LangHandAss.Hz + "\r\n";
        }

        /// <summary>
        /// Appends the main settings, then the continuous-stirring, fatigue-test and template lines
        /// in that order. The first helper writes through ref; the others return the new string,
        /// which has to be assigned back to content.
        /// </summary>
        public override void AddStandardSpecificTxt(ref string source, ref string content)
        {
            AddMainInfoStandardSpecificText(ref source, ref content);
            content = AddContinuousStirringStandardSpecificText(source, content);
            content = AddFatigueTestInfoStandardSpecificText(source, content);
            content = AddTemplateInfoStandardSpecificText(source, content);
            
        }

        /// <summary>
        /// Adds the fatigue-test line only when testinfinite is 1 and otherwise returns content
        /// unchanged.
        /// </summary>
        private static string AddFatigueTestInfoStandardSpecificText(String source, string content)
        {
            if (Norm.GetValue(source, "testinfinite") == "1")
            {
                content = content + Originator.LangHandAss.FatigueTest + "\r\n";
            }
            return content;
        }

        /// <summary>
        /// Adds the continuous-stirring line only when permanentstirrer is 1.
        /// </summary>
        private static string AddContinuousStirringStandardSpecificText(String source, string content)
        {
            if (Norm.GetValue(source, "permanentstirrer") != "1") return content;

            content += Originator.LangHandAss.ContinuousStirring + "\r\n";
            return content;
        }

        /// <summary>
        /// The template line appears only when method is not 0 and readonly is exactly 0;
        /// GetNormName turns the method code into the printed name.
        /// </summary>
        protected static string AddTemplateInfoStandardSpecificText(String source, string content)
        {
            if (Norm.GetValue(source, "method") == "0" || Norm.GetValue(source, "readonly") != "0") return content;
            content += Originator.LangHandAss.Template + ":\t\t";
            content += Norm.GetNormName(Norm.GetValue(source, "method")) + "\r\n";
            return content;
        }

        /// <summary>
        /// Text counterpart of AddStandardSpecific: a heading with a blank line, the pause list,
        /// rate of rise with one decimal, the test count and the maximum output voltage. The second
        /// stirrer pause is left out under permanent stirring. Virtual, so a derived norm can
        /// replace the block.
        /// </summary>
        protected virtual void AddMainInfoStandardSpecificText(ref string source, ref string content)
        {
            content += Originator.LangHandAss.StandardSpecific + "\r\n\r\n";
            content += Originator.LangHandAss.Pause + ":" + "\r\n";
            content += "    " + Originator.LangHandAss.First + ": \t\t" + Norm.GetMinutes(Norm.GetValue(source, "pause1")).ToString() + "  " + Originator.LangHandAss.Min + " \r\n";
            content += "    " + Originator.LangHandAss.StirrerFirst + ": \t" + Norm.GetMinutes(Norm.GetValue(source, "stirrer1")).ToString() + "  " + Originator.LangHandAss.Min + " \r\n";
            content += "    " + Originator.LangHandAss.BetweenTests + ": \t" + Norm.GetMinutes(Norm.GetValue(source, "pause")).ToString() + "  " + Originator.LangHandAss.Min + "\r\n";
            if (Norm.GetValue(source, "permanentstirrer") != "1")
                content += "    " + Originator.LangHandAss.StirrerSecond + ": \t" + Norm.GetMinutes(Norm.GetValue(source, "stirrer")).ToString() + "  " + Originator.LangHandAss.Min + "\r\n";
            content += Originator.LangHandAss.RateOfRise + ": \t\t" +
                       (ValueFinderDPA.GetValueAsDouble(ref source, "rateofrise")).ToString(
                           "0.0") + "  " + Originator.LangHandAss.KVS + "\r\n";
            content += Originator.LangHandAss.Number + ": \t\t" + Norm.GetValue(source, "numoftests") + "\r\n";
            content += Originator.LangHandAss.MaxOutputVoltage + ": \t" + ValueFinderDPA.GetValueAsDouble(ref source, "maxoutvolt").ToString() + "  " + Originator.LangHandAss.KV + "\r\n";
        }

        /// <summary>
        /// Text counterpart of GenerateTestValueArea, making the same checks in the same order:
        /// whether measser is readable, then stopcause, measreshandle and allevaluation.
        /// </summary>
        public override void GenerateTestValueAreaTxt(ref string source, ref string content)
        {
            content += Originator.LangHandAss.TestValues + "\r\n\r\n";

            bool measserExists = true;
            try
            {
                Norm.GetValue(source, "measser");
            }
            catch
            {
                measserExists = false;
            }
            if (measserExists)
            {
                var temperature = Norm.GetValue(source, "temperature");
                // Removes the last character, as the PDF path does; an empty value would make
                // Substring throw.
                temperature = temperature.Substring(0, temperature.Length - 1);
                content += Originator.LangHandAss.Temperature + ": \t\t";
                if (Norm.GetValue(source, "stopcause") == "0")
                    content += temperature + " ";
                else
                    content += "-.- ";

                if (Norm.GetValue(source, "tempunit") == "0")
                {
                    content += Originator.LangHandAss.DegreeCelsius + "\r\n\r\n";
                }
                else
                {
                    content += Originator.LangHandAss.DegreeFahrenheit + "\r\n\r\n";
                }

                Int32 chargeCount;
                // The filling number is passed to AddChargeTxt as a string, whereas the PDF path
                // passes it as an integer.
                if (Int32.TryParse(Norm.GetValue(source, "measser"), out chargeCount))
                {
                    for (var i = 0; i < chargeCount; ++i)
                        AddChargeTxt(ref source, i.ToString(), ref content);
                }

                if (Norm.GetValue(source, "stopcause") == "0")
                {
                    if (Norm.GetValue(source, "measser") != "1")
                        AddGeneralValueInformationTxt(ref source, ref content);

                    if (Norm.GetValue(source, "measreshandle") != "0")
                    {
                        content += "\r\n\r\n" + Originator.LangHandAss.MeasurmentValuesMarkedWith + "\r\n";
                    }

                }

                if (Norm.GetValue(source, "stopcause") == "0")
                {
                    if (Norm.GetValue(source, "allevaluation") == "2")
                    {
                        content += "\r\n\r\n" + Originator.LangHandAss.MeasurmentCompletedSuccessfully + "\r\n";
                    }
                    else if (Norm.GetValue(source, "allevaluation") == "3")
                    {
                        content += "\r\n\r\n" + Originator.LangHandAss.MeasurmentIstNotCompletedSuccessfully + "\r\n";
                    }
                }
                else
                {
                    content += "\r\n\r\n" + Originator.LangHandAss.MeasurmentWasCancelled + "\r\n";
                }

            }
            else
            {
                content += "\r\n\r\n" + Originator.LangHandAss.MeasurementCanceldBeforFirstTest + "\r\n";
            }

        }

        /// <summary>
        /// Writes one filling as text lines. chargeNr arrives as a string and is converted with
        /// Convert.ToInt16 wherever a number is needed.
        /// </summary>
        private static void AddChargeTxt(ref String source, string chargeNr, ref string content)
        {
            if (Norm.GetValue(source, "measser") != "1")
            {
                content += Originator.LangHandAss.Filling + " " + (Convert.ToInt16(chargeNr) + 1) + "\r\n";
            }

            // testCount is kept as returned and converted again at each loop check and comparison.
            var testCount = ValueFinderDPA.GetMeasSerXValue(ValueFinderDPA.MeasSerXValueTypes.MeasurementsNumber, ref source, "measSer" + chargeNr);

            bool outOfNorm = false;

            for (var i = 0; i < Convert.ToInt16(testCount); ++i)
            {
                // i is raised to the one-based test number for the label and lowered again before
                // the value lookups, so each pass ends with the counter unchanged. Pass 0 prints
                // Test 1 and then reads the key ending in Value0.
                i = i + 1;
                // Same marker rules as AddCharge, but compared against the one-based i: case 1
                // checks i == 1 and case 2 checks i == testCount. A marked label ends with " :*"
                // and one fewer tab, which keeps the values aligned.
                switch (Norm.GetValue(source, "measreshandle"))
                {
                    case "0":
                        content += Originator.LangHandAss.Test + " " + i + ":\t\t\t";
                        break;
                    case "1":
                        if (i == 1)
                        {
                            content += Originator.LangHandAss.Test + " " + i + " :*\t\t";
                        }
                        else
                        {
                            content += Originator.LangHandAss.Test + " " + i + ":\t\t\t";
                        }
                        break;
                    case "2":
                        if (i == Convert.ToInt16(testCount))
                        {
                            content += Originator.LangHandAss.Test + " " + i + " :*\t\t";
                        }
                        else
                        {
                            content += Originator.LangHandAss.Test + " " + i + ":\t\t\t";
                        }
                        break;
                    case "3":
                        if (i == 1 || i == Convert.ToInt16(testCount))
                        {
                            content += Originator.LangHandAss.Test + " " + i + " :*\t\t";
                        }
                        else
                        {
                            content += Originator.LangHandAss.Test + " " + i + ":\t\t\t";
                        }
                        break;
                    case "4":
                        // Value keys are zero-based, so the index is i - 1.
                        var valueIndex = i - 1;
                        if (ValueFinderDPA.GetConcreteTestValue(ref source, "MeasSer" + chargeNr + "Value" + valueIndex) == ValueFinderDPA.GetHighestValueInCharge(ref source, Convert.ToInt16(chargeNr)))
                        {
                            content += Originator.LangHandAss.Test + " " + i + " :*\t\t";
                        }
                        else
                        {
                            content += Originator.LangHandAss.Test + " " + i + ":\t\t\t";
                        }
                        break;
                    case "5":
                        var indexes = ValueFinderDPA.GetIgnoreIndexes(source, Convert.ToInt16(chargeNr));
                        // The ignore indexes are zero-based too, so the check uses i - 1.
                        if (indexes != null && indexes.Contains((i - 1)))
                            content += Originator.LangHandAss.Test + " " + i + " :*\t\t";
                        else
                            content += Originator.LangHandAss.Test + " " + i + ":\t\t\t";
                        break;
                    default:
                        throw new Exception(Originator.LangHandAss.UnknownMeasResHandle);
                }

                i = i - 1;
                if (ValueFinderDPA.GetGotTrueMeasurement(ref source, "MeasSer" + chargeNr + "Value" + i))
                {
                    // The ##.0 format drops the leading zero below 1, so 0.5 prints as .5, while
                    // 12 prints as 12.0.
                    if (!ValueFinderDPA.IsRBMClassification(ref source, "MeasSer" + chargeNr + "Value" + i))
                        content += ValueFinderDPA.GetConcreteTestValue(ref source, "MeasSer" + chargeNr + "Value" + i).ToString("##.0");
                    else
                    {
                        outOfNorm = true;
                        content += "*" + ValueFinderDPA.GetConcreteTestValue(ref source, "MeasSer" + chargeNr + "Value" + i).ToString (
                                "##.0");

                    }
                }
                else
                {
                    if (!ValueFinderDPA.IsRBMClassification(ref source, "MeasSer" + chargeNr + "Value" + i))
                        content += ">" + ValueFinderDPA.GetConcreteTestValue(ref source, "MeasSer" + chargeNr + "Value" + i).ToString("##.0");
                    else
                    {
                        outOfNorm = true;
                        content += "*>" + ValueFinderDPA.GetConcreteTestValue(ref source, "MeasSer" + chargeNr + "Value" + i).ToString("##.0");
                    }

                }
                content += "  " + Originator.LangHandAss.KV +"\r\n";
            }

            // A blank line ends the list of tests.
            content += "\r\n";

            if (outOfNorm)
            {
                content += Originator.LangHandAss.NodeVoltageOutsideTolerance + "\r\n";
                content += "\r\n";
            }

            // Same condition as in AddCharge: averages only when the filling's average is non-zero
            // and measser is not 0.
            if (ValueFinderDPA.GetMeasSerXValue(ValueFinderDPA.MeasSerXValueTypes.Average, ref source, "measser" + chargeNr) != 0 && Norm.GetValue(source, "measser") != "0")
                AddGeneralValueInformationOneSeriesTxt(ref source, ref content, chargeNr);

            // Same code-to-message mapping as AddCharge, with each message on its own line after a
            // blank line.
            var err = ValueFinderDPA.GetMeasSerXValue(ValueFinderDPA.MeasSerXValueTypes.NormError, ref source, "MeasSer" + chargeNr);
            if (err != 0)
            {
                content += "\r\n";
                if (err == 1)
                {
                    content += Originator.LangHandAss.TheTestResultIsWithinThe95ExpectedRange + "\r\n";
                }
                else if (err == 2)
                {
                    content += Originator.LangHandAss.Range120OfMeanValue + "\r\n";
                }
                else if (err == 3)
                {
                    content += Originator.LangHandAss.Range92OfMeanValue + "\r\n";
                }
                else if (err == 4)
                {
                    content += Originator.LangHandAss.Range92OfMeanValue + "\r\n";
                }
                else if (err == 5)
                {
                    content += Originator.LangHandAss.TestCriterionSingleOperationPrecision + "\r\n";
                }
                else if (err == 6)
                {
                    content += Originator.LangHandAss.TheCriterionMultilaborityPrecision + "\r\n";
                }
                else if (err == 7)
                {
                    content += Originator.LangHandAss.OverAllRangeGreater151 + "\r\n";
                }
                else if (err == 8)
                {
                    content += Originator.LangHandAss.SmGreater20 + "\r\n";
                }
                else if (err == 9)
                {
                    content += Originator.LangHandAss.NeedAnOtherFilling + "\r\n";
                }
                else if (err == 10)
                {
                    content += Originator.LangHandAss.AvgValueOfStandardDeviationGreater10 + "\r\n";
                }

                // Adds the additional-filling note when this filling is not the last; this is
                // reached only when err is non-zero.
                if ((Convert.ToInt16(chargeNr) + 1).ToString() != Norm.GetValue(source, "MeasSer"))
                {
                    content += "\r\n" + Originator.LangHandAss.AdditionalFilling + "\r\n";
                    content += "\r\n";
                }
            }
        }

        /// <summary>
        /// measser 1 prints the averages of series 0, and any other value prints totals across all
        /// fillings.
        /// </summary>
        protected virtual void AddGeneralValueInformationTxt(ref String source, ref string content)
        {
            bool multi = true;
            if (Norm.GetValue(source, "measser") == "1")
            multi = false;
            if (!(multi))
            {
                AddGeneralValueInformationOneSeriesTxt(ref source, ref content, "0");
            }
            else
            {
                content += "\r\n";
                content += Originator.LangHandAss.TotalAverage + ":" + "\t\t";
                content += ValueFinderDPA.GetValueAsDouble(ref source, "allaverage").ToString("#0.0");
                content += "  " + Originator.LangHandAss.KV + "\r\n";
                content += Originator.LangHandAss.TotalDeviation + ": \t\t";
                content += ValueFinderDPA.GetValueAsDouble(ref source, "alldeviation").ToString("#0.0");
                content += "  " + Originator.LangHandAss.KV + "\r\n";
                // allratio is printed with the default ToString rather than #0.0.
                content += Originator.LangHandAss.AllAvgValueOfStandardDeviation + ":" + "\t";
                content += ValueFinderDPA.GetValueAsDouble(ref source, "allratio").ToString();
                content += "  " + Originator.LangHandAss.Percent + "\r\n";
            }
        }

        /// <summary>
        /// Per-filling average, standard deviation and average of standard deviation lines in #0.0.
        /// Unlike the PDF version, no blank line is written before them.
        /// </summary>
        private static void AddGeneralValueInformationOneSeriesTxt(ref String source, ref string content, string chargeNr)
        {
            content += Originator.LangHandAss.AvgValue + ":" + "\t\t\t\t";
            content += ValueFinderDPA.GetMeasSerXValue(ValueFinderDPA.MeasSerXValueTypes.Average, ref source, "MeasSer" + chargeNr).ToString("#0.0");
            content += "  " + Originator.LangHandAss.KV + "\r\n";
            content += Originator.LangHandAss.StandardDeviation + ": \t\t\t";
            content += ValueFinderDPA.GetMeasSerXValue(
                ValueFinderDPA.MeasSerXValueTypes.StandardDeviation, ref source, "MeasSer" + chargeNr).ToString("#0.0");
            content += "  " + Originator.LangHandAss.KV + "\r\n";
            content += Originator.LangHandAss.AvgValueOfStandardDeviation + ":" + "\t";
            content += ValueFinderDPA.GetMeasSerXValue(ValueFinderDPA.MeasSerXValueTypes.AverageStandardDeviation, ref source, "MeasSer" + chargeNr).ToString("#0.0");
            content += "  " + Originator.LangHandAss.Percent + "\r\n";

        }

        /// <summary>
        /// Same layout as AddMainInfoStandardSpecificText but without either stirrer pause line,
        /// and it does not read permanentstirrer.
        /// </summary>
        protected static void PrintStandardSpecificTxtWithoutStirrerForInline(ref String source, ref string content)
        {
            content += Originator.LangHandAss.StandardSpecific + "\r\n\r\n";
            content += Originator.LangHandAss.Pause + ":" + "\r\n";
            content += "    " + Originator.LangHandAss.First + ": \t\t" + Norm.GetMinutes(Norm.GetValue(source, "pause1")).ToString() + "  " + Originator.LangHandAss.Min + " \r\n";
            content += "    " + Originator.LangHandAss.BetweenTests + ": \t" + Norm.GetMinutes(Norm.GetValue(source, "pause")).ToString() + "  " + Originator.LangHandAss.Min + "\r\n";
            content += Originator.LangHandAss.RateOfRise + ": \t\t" +
                       ValueFinderDPA.GetValueAsDouble(ref source, "rateofrise").ToString(
                           "0.0") + "  " + Originator.LangHandAss.KVS + "\r\n";
            content += Originator.LangHandAss.Number + ": \t\t" + Norm.GetValue(source, "numoftests") + "\r\n";
            content += Originator.LangHandAss.MaxOutputVoltage + ": \t" + ValueFinderDPA.GetValueAsDouble(ref source, "maxoutvolt").ToString() + "  " + Originator.LangHandAss.KV + "\r\n";
        }

        #endregion
    }
}
