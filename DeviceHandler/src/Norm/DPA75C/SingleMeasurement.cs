/*
 * Formats a DPA75C single measurement, which has no chart and builds its own test-value area.
 * GenerateTestValueArea produces a three-column table with a bold heading. If reading measser
 * throws, one line says the measurement stopped before the first test. Otherwise the table gets
 * the temperature, one charge entry per series and a completion status. AddStandardSpecific fills
 * rate of rise, test count, maximum output voltage and, optionally, the template into rows 0 to 4
 * of an existing table. AddStandardSpecificTxt writes the same fields as text.
 */
using DeviceHandler;
using ceTe.DynamicPDF.PageElements;
using System;
using ceTe.DynamicPDF;
using DeviceHandler.DynamicPDF;

namespace DeviceHandler.Norm.DPA75C
{
    class SingleMeasurement : NormDPA75C
    {
        public override DynamicPDF.TableInfo GenerateTestValueArea(string source, Table2 mainTable)
        {
            // The columns are 170.1, 28.35 and 28.35 wide, with the middle one centred; every
            // later row either spans or fills these three columns.
            TableInfo tableInfo = new TableInfo
            {
                Columns = {new ColumnInfo(170.1f), new ColumnInfo(28.35f){Align=TextAlign.Center}, new ColumnInfo(28.35f)}
            };
            RowInfo row = new RowInfo
            {
                Cells =
                {
                    new CellInfo( Originator.LangHandAss.TestValues)
                        {
                            ColumnSpan = 3,
                            Font = PDFContentGenerator.GetBoldFont()
                        }
                }
            };
            tableInfo.Rows.Add(row);
            
            Boolean success = true; // Sollte es einen Fehler beim Laden des Wertes geben, wird Test als abgebrochen angesehen
            // Only an exception from this lookup marks failure; any returned value, even one that
            // later does not parse, takes the success path.
            try
            {
                ValueFinder.ValueFinder.GetValue(source, "measser");
            }
            catch
            {
                success = false;

            }


            if (success)
            {

                string temperature = ValueFinder.ValueFinder.GetValue(source,"temperature");
                // Drops the last character of the stored temperature before display, so the value
                // must be at least one character long for Substring to succeed.
                temperature = temperature.Substring(0,(temperature.Length-1));
                // The unit cell shows DegreeCelsius only when tempunit is "0"; any other value
                // shows DegreeFahrenheit.
                row = new RowInfo
                {
                    Cells =
                    {
                        new CellInfo(String.Format("{0}:", Originator.LangHandAss.Temperature)), 
                        new CellInfo(temperature,true),
                        new CellInfo(ValueFinder.ValueFinder.GetValue(source,"tempunit")=="0"?Originator.LangHandAss.DegreeCelsius:Originator.LangHandAss.DegreeFahrenheit)
                    }
                };
                tableInfo.Rows.Add(row);
                int measSerCount;
                // If measser does not parse as an int, no charge rows are added, but the status
                // block below still runs.
                if (int.TryParse(ValueFinder.ValueFinder.GetValue(source, "measser"), out measSerCount))
                {
                    for (int i = 0; i < measSerCount; i++)
                    {
                        // One entry per series, indices 0 to measSerCount-1.
                        NormDPA75C.AddCharge(source, i, tableInfo);
                    }
                }


                // With stopcause "0", allevaluation "2" reports success, "3" reports not
                // completed, and any other value adds no status row. Any stopcause other than "0"
                // reports a cancelled measurement. Each status line follows an empty spacer row.
                if (ValueFinder.ValueFinder.GetValue(source, "stopcause") == "0")
                {
                    if(ValueFinder.ValueFinder.GetValue(source, "allevaluation") == "2")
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
                    else if (ValueFinder.ValueFinder.GetValue(source, "allevaluation") == "3")
                        {
                        row = new RowInfo();
                        tableInfo.Rows.Add(row);
                        row = new RowInfo
                        {
                            Cells =
                            {
                                new CellInfo(Originator.LangHandAss.MeasurmentIstNotCompletedSuccessfully) {ColumnSpan = 3} //"Messung ist nicht erfolgreich beendet"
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
                            new CellInfo(Originator.LangHandAss.MeasurmentWasCancelled){ColumnSpan = 3} //"Messung wurde unterbrochen"
                        }
                    };
                    tableInfo.Rows.Add(row);
                }

            }
            else
            {
                // No spacer row here, so this message sits directly under the heading.
                row = new RowInfo
                {
                    Cells =
                    {
                        new CellInfo(Originator.LangHandAss.MeasurementCanceldBeforFirstTest){ColumnSpan = 3} //"Messung unterbrochen bevor ein Test durchgefuehrt wurde"
                    }
                };
                tableInfo.Rows.Add(row);
            }
            return tableInfo;
        }

        public override ceTe.DynamicPDF.PageElements.Charting.Chart GenerateChart(string source)
        {
            // Single measurements produce no chart.
            return null;
        }

        public override void AddStandardSpecific(string source, TableInfo tableInfo)
        {
          
            // Writes straight into rows 0 to 3, and into row 4 when a template applies, so the
            // table passed in must already contain those rows.
            RowInfo row = tableInfo.Rows[0];
            row.Cells.Add(new CellInfo(Originator.LangHandAss.StandardSpecific)
            {
                ColumnSpan = 3,
                Font = PDFContentGenerator.GetBoldFont()
            });
            row = tableInfo.Rows[1];
            row.Cells.Add(new CellInfo(Originator.LangHandAss.RateOfRise + ":")); //Anstiegsgeschwindigkeit:
            // "0.0" keeps one decimal, so a rate of 2.04 prints "2.0". The maxoutvolt value below
            // uses the default ToString with no fixed decimals.
            row.Cells.Add(new CellInfo(ValueFinder.ValueFinderDPA.GetValueAsDouble( ref source, "rateofrise" ).ToString("0.0"), true));
            row.Cells.Add(new CellInfo(Originator.LangHandAss.KVS)); //kV/s
            row = tableInfo.Rows[2];
            row.Cells.Add(new CellInfo(Originator.LangHandAss.Number + ":")); //Anzahl:
            row.Cells.Add(new CellInfo(ValueFinder.ValueFinder.GetValue(source, "numoftests"), true));
            row.Cells.Add(new CellInfo());
            row = tableInfo.Rows[3];
            row.Cells.Add(new CellInfo(Originator.LangHandAss.MaxOutputVoltage + ":"));//max. Ausgangsspannung:
            row.Cells.Add(new CellInfo(ValueFinder.ValueFinderDPA.GetValueAsDouble(ref source, "maxoutvolt").ToString(), true));
            row.Cells.Add(new CellInfo(Originator.LangHandAss.KV));
            // The template row appears only when method is not "0" and the record is editable, and
            // it shows the raw method value across two columns.
            if(ValueFinder.ValueFinder.GetValue(source, "method") != "0" && ValueFinder.ValueFinder.GetValue(source, "readonly") == "0")
                {
                row = tableInfo.Rows[4];
                row.Cells.Add(new CellInfo(Originator.LangHandAss.Template + ":"));
                row.Cells.Add(new CellInfo(ValueFinder.ValueFinder.GetValue(source, "method")){ColumnSpan = 2});
            }
        }

        /// <summary>
        /// Unlike the table version, the text always includes the template line and converts the
        /// method value to a name with Norm.GetNormName, even when method is "0".
        /// </summary>
        public override void AddStandardSpecificTxt(ref string source, ref string content)
        {
         
                content += Originator.LangHandAss.StandardSpecific + " \r\n\r\n";
                content += String.Format("{0}: \t\t{1}  {2}\r\n",
                                              Originator.LangHandAss.RateOfRise,
                                              ValueFinder.ValueFinderDPA.GetValueAsDouble(ref source, "rateofrise").ToString("0.0"),
                                              Originator.LangHandAss.KVS);
                content += String.Format("{0}: \t\t{1}\r\n",
                                              Originator.LangHandAss.Number,
                                              ValueFinder.ValueFinder.GetValue(source, "numoftests"));
                content += String.Format("{0}: \t{1}  {2}\r\n",
                                              Originator.LangHandAss.MaxOutputVoltage,
                                              ValueFinder.ValueFinderDPA.GetValueAsDouble(ref source, "maxoutvolt"),
                                              Originator.LangHandAss.KV);
                content += Originator.LangHandAss.Template + ": \t\t";
                content += Norm.GetNormName(ValueFinder.ValueFinder.GetValue(source, "method"))+"\r\n";
         
            
        }

    }
}
