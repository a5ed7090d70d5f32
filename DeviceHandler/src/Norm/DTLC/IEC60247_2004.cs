/*
 * Lays out the permittivity and loss-factor sections for this norm as PDF table rows, using the
 * base helpers for the two frequency values of each step or of the summary. Loss factors are
 * printed with six decimals and an empty unit cell, unlike the percent layout of ASTMD924_08. The
 * extra infos, text output and chart are left as the base class builds them. A constructor flag
 * chooses between the full and the short header rule for completed measurements.
 */
using System;
using DeviceHandler.DynamicPDF;
using DeviceHandler.ValueFinder;

namespace DeviceHandler.Norm.DTLC
{
    class IEC60247_2004 : NormDTLC
    {
        /// <summary>
        /// Set once at construction. As there is no other constructor, every instance has to pick a
        /// header style.
        /// </summary>
        readonly bool choiceHeader;

        public IEC60247_2004(bool choiceHeader)
        {
            this.choiceHeader = choiceHeader;
        }
        
        /// <summary>
        /// Adds the title, the average permittivity to two decimals, a full-width loss-factor
        /// label, and then one row per summary frequency.
        /// </summary>
        protected override void AddMeasurmentResultValues(string source, TableInfo tableInfo)
        {
            NormDTLC.WriteMeasurementsResultsTitle(tableInfo);
                var row = new RowInfo
                {
                    Cells =
                    {
                        new CellInfo(Originator.LangHandAss.Epsilon + ":"),
                        new CellInfo(Math.Round(ValueFinderDTLC.GetValueAsDouble(ref source, "allaverageer"), 2).ToString("#0.00")),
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

                row = new RowInfo
                {
                    Cells =
                    {
                        new CellInfo(Originator.LangHandAss.At50Hz.Replace("50", single.Value1.ToString()))
                        {
                            Indent = 11.34F
                        },
                        new CellInfo(single.TanDelta1.ToString("0.000000")),
                        new CellInfo()
                    }
                };


                tableInfo.Rows.Add(row);


                row = new RowInfo
                {
                    Cells =
                    {
                        new CellInfo(Originator.LangHandAss.At60Hz.Replace("60", single.Value2.ToString()))
                        {
                            Indent = 11.34F
                        },
                        new CellInfo(single.TanDelta2.ToString("0.000000")),
                        new CellInfo()
                    }
                };
                tableInfo.Rows.Add(row);
        }

        
        /// <summary>
        /// Per-step version of the frequency rows, with the same six-decimal format and empty third
        /// cell, indented under the step.
        /// </summary>
        protected override void AddTargetFrequenciesTanDeltaValues(string source, string chargeNr, string stepNr, TableInfo tableInfo)
        {
            var single = GetSingleStepFrequenciesTanDeltaValues(source, chargeNr, stepNr);

            RowInfo row;
            var rowInfo1 = new RowInfo();
            rowInfo1.Cells.Add(new CellInfo(Originator.LangHandAss.At + " " + "\u200E" + single.Value1 + "\u200F" + Originator.LangHandAss.Hz + ":") { Indent = 11.34F });
            rowInfo1.Cells.Add(new CellInfo(single.TanDelta1.ToString("0.000000")));
            rowInfo1.Cells.Add(new CellInfo());

            row = rowInfo1;
            tableInfo.Rows.Add(row);


            var rowInfo2 = new RowInfo();
            rowInfo2.Cells.Add(new CellInfo(Originator.LangHandAss.At + " " + "\u200E" + single.Value2 + "\u200F" + Originator.LangHandAss.Hz + ":") { Indent = 11.34F });
            rowInfo2.Cells.Add(new CellInfo(single.TanDelta2.ToString("0.000000")));
            rowInfo2.Cells.Add(new CellInfo());

            row = rowInfo2;
            tableInfo.Rows.Add(row);
        }

        /// <summary>
        /// Measurements whose stop cause is other than "0", and all instances built with the flag
        /// off, get the short rule. Only flagged, completed measurements get the full rule.
        /// </summary>
        public override void AddHeader(string source, ceTe.DynamicPDF.PageElements.Table2 mainTable)
        {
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
