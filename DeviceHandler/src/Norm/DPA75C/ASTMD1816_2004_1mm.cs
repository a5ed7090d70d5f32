/*
 * Adds the 36 mm electrode diameter and the electrode names to a DPA75C report, both as rows in a
 * PDF TableInfo and as text appended to a string. Each output method reads the "readonly" flag
 * from the source. For "0" it runs the base output first and then appends the diameter; any other
 * value writes a bold StandardSpecific heading into row 0 and the diameter into row 1. The Inline
 * subclass keeps only the "0" path and adds pause rows and an inline main text through inherited
 * helpers.
 */
using DeviceHandler;
using System;
using DeviceHandler.DynamicPDF;
using ceTe.DynamicPDF.PageElements;
using ceTe.DynamicPDF;
using MultiLanguage;


namespace DeviceHandler.Norm.DPA75C
{
    internal class ASTMD1816_2004_1mm : NormDPA75C
    {
        /// <summary>
        /// Shown next to the Mm label in both outputs; double.ToString gives "36" here, and its
        /// format follows the current culture.
        /// </summary>
        private const double ElectrodeDiameter = 36;

        public override void AddStandardSpecific(string source, TableInfo tableInfo)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0")
            {
                base.AddStandardSpecific(source, tableInfo);
                RowInfo row;

                // With a permanent stirrer, a new row is appended that starts with an empty cell
                // spanning three columns, and the diameter cells follow it. Otherwise the cells
                // are appended to the existing row at index 9, which must already exist after the
                // base call.
                if (ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1")
                {
                    row = new RowInfo { Cells = { new CellInfo { ColumnSpan = 3 } } };
                    tableInfo.Rows.Add(row);
                }
                else
                {
                    row = tableInfo.Rows[9];
                }

                row.Cells.Add(new CellInfo(Originator.LangHandAss.ElectrodeDiameter + ":"));
                row.Cells.Add(new CellInfo(ElectrodeDiameter.ToString(), true));
                row.Cells.Add(new CellInfo(Originator.LangHandAss.Mm));
            }
            else
            {
                // In the read-only path, rows 0 and 1 must already exist, because the heading and
                // the diameter are appended to them rather than to new rows.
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
        /// Codes "0" to "2" map to electrode names. Any other value gives UnknownElectrodes.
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

        public override void AddStandardSpecificTxt(ref string source, ref string content)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0")
                {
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
    }

    /// <summary>
    /// For readonly "0" this Inline variant defers to the parent, which then takes its own "0"
    /// branch. Any other value writes no standard-specific output, so the parent's
    /// heading-and-diameter layout is never used inline.
    /// </summary>
    internal class ASTMD1816_2004_1mm_Inline : ASTMD1816_2004_1mm
    {
        public override void AddStandardSpecific(string source, TableInfo tableInfo)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0")	base.AddStandardSpecific(source, tableInfo);
        }

        protected override int AddStandardSpecificPause(string source, DynamicPDF.TableInfo tableInfo, int rowNumber)
        {
            // Each printer takes the next free row index and returns the index after its own
            // output, so the title, the first pause and the between-tests pause follow each other
            // without overlapping.
            rowNumber = PrintPauseTitle(tableInfo,rowNumber);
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
