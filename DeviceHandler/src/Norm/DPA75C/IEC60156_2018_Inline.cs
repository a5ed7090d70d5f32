/*
 * Inline variant that hands the non-read-only case entirely to its parent class. In the read-only
 * case, the PDF gets a bold heading in row 0 and the no-stirring text in row 1. Unlike the
 * non-inline class, it never reads "permanentstirrer" here. The read-only text output adds only
 * the no-stirring line, framed by line breaks, and no heading. The pause section chains the title,
 * the first pause and the between-tests pause through the returned row index.
 */
using DeviceHandler.DynamicPDF;
using MultiLanguage;
using DeviceHandler.ValueFinder;


namespace DeviceHandler.Norm.DPA75C
{
    /// <summary>
    /// Inline variant. The no-stirring lines are written into rows 0 and 1 once: by the base after
    /// its output when not read-only, else here.
    /// </summary>
    class IEC60156_2018_Inline : IEC60156_1995_Inline
    {
        public override void AddStandardSpecific(string source, TableInfo tableInfo)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0")
            {
                base.AddStandardSpecific(source, tableInfo);
                // Returning here keeps the read-only cells from being added to rows 0 and 1 as
                // well.
                return;
            }

            RowInfo row = tableInfo.Rows[0];
            row.Cells.Add(new CellInfo(Originator.LangHandAss.StandardSpecific) { Font = PDFContentGenerator.GetBoldFont(), ColumnSpan = 3 });
            row = tableInfo.Rows[1];
            row.Cells.Add(new CellInfo(Originator.LangHandAss.WithoutStirring) { ColumnSpan = 3 });
        }

        protected override int AddStandardSpecificPause(string source, TableInfo tableInfo, int rowNumber)
        {
            rowNumber = NormDPA75C.PrintPauseTitle(tableInfo, rowNumber);
            rowNumber = NormDPA75C.PrintFirstPause(source, tableInfo, rowNumber);
            rowNumber = NormDPA75C.PrintBetweenTestsPause(source, tableInfo, rowNumber);
            return rowNumber;
        }

        public override void AddStandardSpecificTxt(ref string source, ref string content)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0")
            {
                base.AddStandardSpecificTxt(ref source, ref content);
                return;
            }

            // For example, this appends "\r\n<without stirring>\r\n\r\n".
            content += "\r\n" + Originator.LangHandAss.WithoutStirring + "\r\n\r\n";
        }

        protected override void AddMainInfoStandardSpecificText(ref string source, ref string content)
        {
            NormDPA75C.PrintStandardSpecificTxtWithoutStirrerForInline(ref source, ref content);
        }
    }
}
