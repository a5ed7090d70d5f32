/*
 * Produces the standard-dependent parts of a DPA75C report: a 25.4 mm electrode diameter and names
 * for the electrode codes, written both to a PDF table and to a text string. The "readonly" flag
 * in the source picks the layout. "0" extends the base output and puts the diameter on row 9, or
 * on a new row when "permanentstirrer" is "1"; other values fill rows 0 and 1 directly. The Inline
 * subclass keeps only the "0" path and adds pause rows and inline main text through inherited
 * helpers.
 */
using System;
using DeviceHandler.DynamicPDF;
using ceTe.DynamicPDF.PageElements;
using ceTe.DynamicPDF.PageElements.Charting;
using ceTe.DynamicPDF.PageElements.Charting.Series;
using ceTe.DynamicPDF.PageElements.Charting.Axes;
using ceTe.DynamicPDF;
using DeviceHandler;
using MultiLanguage;

namespace DeviceHandler.Norm.DPA75C
{
    internal class ASTMD877_2002e1PA : NormDPA75C
    {
        /// <summary>
        /// Formatted with double.ToString, so a culture with a comma as decimal separator shows
        /// "25,4" instead of "25.4".
        /// </summary>
        private const double ElectrodeDiameter = 25.4;

        public override void AddStandardSpecific(string source, TableInfo tableInfo)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0")
            {
                base.AddStandardSpecific(source, tableInfo);
                RowInfo row;

                if (ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1")
                {
                    // The empty lead cell spans three columns, so the label, value and unit cells
                    // appended below line up after it.
                    row = new RowInfo { Cells = { new CellInfo { ColumnSpan = 3 } } };
                    tableInfo.Rows.Add(row);
                }
                else
                {
                    // Row 9 comes from the base call; the three diameter cells are appended after
                    // the cells it already holds.
                    row = tableInfo.Rows[9];
                }

                row.Cells.Add(new CellInfo(Originator.LangHandAss.ElectrodeDiameter + ":"));
                row.Cells.Add(new CellInfo(ElectrodeDiameter.ToString(), true));
                row.Cells.Add(new CellInfo(Originator.LangHandAss.Mm));
            }
            else
            {
                // For records that are not editable, the heading and the diameter go into rows 0
                // and 1, which the caller must have created.
                RowInfo row = tableInfo.Rows[0];
                row.Cells.Add(new CellInfo( Originator.LangHandAss.StandardSpecific )
                    {
                        Font = PDFContentGenerator.GetBoldFont(),
                        ColumnSpan = 3
                    });
                row = tableInfo.Rows[1];
                row.Cells.Add(new CellInfo(Originator.LangHandAss.ElectrodeDiameter + ":"));
                row.Cells.Add(new CellInfo(ElectrodeDiameter.ToString(), true));
                row.Cells.Add(new CellInfo(Originator.LangHandAss.Mm));
            }
           
        }

        /// <summary>
        /// Codes "0" to "2" map to electrode names. Anything else gives UnknownElectrodes.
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
               // Line format is label, colon, tab, value, two spaces, unit label and CRLF,
               // appended after whatever the base call wrote.
               content += String.Format("{0}: \t{1}  {2}\r\n",
                                             Originator.LangHandAss.ElectrodeDiameter,
                                             ElectrodeDiameter,
                                             Originator.LangHandAss.Mm);
           }
            else
           {
               // Read-only text starts with the StandardSpecific heading and a blank line, then
               // the diameter line in the same format as the editable path.
               content += Originator.LangHandAss.StandardSpecific + " \r\n\r\n";
               content += String.Format("{0}: \t{1}  {2}\r\n",
                                             Originator.LangHandAss.ElectrodeDiameter,
                                             ElectrodeDiameter,
                                              Originator.LangHandAss.Mm);
           }

           
        }
    }

    internal class ASTMD877_2002e1PA_Inline : ASTMD877_2002e1PA
    {
        public override void AddStandardSpecific(string source, TableInfo tableInfo)
        {
            // Only readonly "0" reaches the parent; any other value adds nothing to the table for
            // inline output.
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0")	base.AddStandardSpecific(source, tableInfo);
        }

        protected override int AddStandardSpecificPause(string source, DynamicPDF.TableInfo tableInfo, int rowNumber)
        {
            // Each printer returns the row index after its own output, which the next printer then
            // uses as its start.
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
