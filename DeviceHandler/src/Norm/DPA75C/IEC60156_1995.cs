/*
 * Writes the standard-specific part of a DPA75C report for this standard, which carries no
 * electrode data and only reports the stirring mode. Editable records ("readonly" "0") use the
 * base output unchanged. Other records get a bold heading in row 0 and a note in row 1, chosen by
 * whether "permanentstirrer" is "1". The Inline subclass always reports no stirring and adds pause
 * rows.
 */
using DeviceHandler.DynamicPDF;
using DeviceHandler.ValueFinder;
using DeviceHandler;
using ceTe.DynamicPDF;
using ceTe.DynamicPDF.PageElements;

namespace DeviceHandler.Norm.DPA75C
{
    class IEC60156_1995 :NormDPA75C
    {
        public override void AddStandardSpecific(string source, TableInfo tableInfo)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0")
            {
                base.AddStandardSpecific(source, tableInfo);
            }
            else
            {
                RowInfo row = tableInfo.Rows[0];
                row.Cells.Add(new CellInfo(Originator.LangHandAss.StandardSpecific)
                    {
                        Font = PDFContentGenerator.GetBoldFont(),
                        ColumnSpan = 3
                    });
                // Only the exact value "1" counts as continuous stirring; "0", any other value, or
                // a missing one shows WithoutStirring.
                string stirrer = ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1"
                                     ? Originator.LangHandAss.ContinuousStirring
                                     : Originator.LangHandAss.WithoutStirring;
                row = tableInfo.Rows[1];
                row.Cells.Add(new CellInfo(stirrer)
                {
                    ColumnSpan = 3
                });
            }
        }

        public override void AddStandardSpecificTxt(ref string source, ref string content)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0")
            {
                base.AddStandardSpecificTxt(ref source, ref content);
            }
            else
            {
                content += Originator.LangHandAss.StandardSpecific+" \r\n\r\n";

                string stirrer = ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1"
                                     ? Originator.LangHandAss.ContinuousStirring
                                     : Originator.LangHandAss.WithoutStirring + "\r\n";
                content += stirrer;
            }
        }
    }

    class IEC60156_1995_Inline : IEC60156_1995
    {
        /// <summary>
        /// Runs the base output for editable records, then appends the heading and a
        /// WithoutStirring note to rows 0 and 1 for every readonly value, regardless of
        /// permanentstirrer.
        /// </summary>
        public override void AddStandardSpecific(string source, TableInfo tableInfo)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0") base.AddStandardSpecific(source, tableInfo);
            RowInfo row = tableInfo.Rows[0];
            row.Cells.Add(new CellInfo(Originator.LangHandAss.StandardSpecific)
            {
                Font = PDFContentGenerator.GetBoldFont(),
                ColumnSpan = 3
            });
            row = tableInfo.Rows[1];
            row.Cells.Add(new CellInfo(Originator.LangHandAss.WithoutStirring)
            {
                ColumnSpan = 3
            });
        }

        protected override int AddStandardSpecificPause(string source, DynamicPDF.TableInfo tableInfo, int rowNumber)
        {
            // Each printer returns the row index after its output, so the next one starts there.
            rowNumber = PrintPauseTitle(tableInfo, rowNumber);
            rowNumber = PrintFirstPause(source, tableInfo, rowNumber);
            rowNumber = PrintBetweenTestsPause(source,tableInfo,rowNumber);
            return rowNumber;
        }

        public override void AddStandardSpecificTxt(ref string source, ref string content)
        {

            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0") base.AddStandardSpecificTxt(ref source, ref content);
            // The without-stirring line is appended after the optional base text for every
            // readonly value, framed by blank lines.
            content += "\r\n" + Originator.LangHandAss.WithoutStirring + "\r\n\r\n";
        }

        protected override void AddMainInfoStandardSpecificText(ref string source, ref string content)
        {
            PrintStandardSpecificTxtWithoutStirrerForInline(ref source, ref content);
        }  
    }
}
