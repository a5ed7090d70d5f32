/*
 * Replaces the inherited extra-info output for PDF and text without calling the base class. When
 * "readonly" is "0", it adds one line saying whether the measurement completed successfully, which
 * holds only when "allevaluation" is "2". Independently, any "stopcause" other than "0" adds a
 * cancellation line. Both lines can appear, success line first. The header is reduced to a short
 * horizontal rule.
 */
using DeviceHandler.ValueFinder;
using DeviceHandler.DynamicPDF;
using MultiLanguage;

namespace DeviceHandler.Norm.DTLC
{
    class JISC2101_1999 : ASTMD924_08
    {
        public override void AddExtraInfos(string source, TableInfo tableInfo)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0")
            {
                RowInfo row;
                // Any "allevaluation" value other than "2" selects the not-successful text.
                row = new RowInfo()
                {
                    Cells =
                        {
                            new CellInfo(ValueFinder.ValueFinder.GetValue(source, "allevaluation") == "2" ? Originator.LangHandAss.MeasurmentCompletedSuccessfully : Originator.LangHandAss.MeasurmentIstNotCompletedSuccessfully){ColumnSpan = 3},
                        }
                };
                tableInfo.Rows.Add(row);
            }

            // This check does not depend on "readonly", so the cancellation line can appear even
            // when the success line is left out.
            if (ValueFinder.ValueFinder.GetValue(source, "stopcause") != "0")
            {
                RowInfo row;
                row = new RowInfo()
                {
                    Cells =
                        {
                            new CellInfo(Originator.LangHandAss.MeasurmentWasCancelled){ColumnSpan = 3}
                        }
                };
                tableInfo.Rows.Add(row);
            }
        }

        public override void AddExtraInfosTxt(ref string source, ref string content)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0")
            {
                // This mirrors the PDF choice: "2" gives the success text and any other value the
                // failure text.
                if (ValueFinder.ValueFinder.GetValue(source, "allevaluation") == "2")
                    content += Originator.LangHandAss.MeasurmentCompletedSuccessfully +"\r\n";
                else
                    content += Originator.LangHandAss.MeasurmentIstNotCompletedSuccessfully +"\r\n";
            }

            if (ValueFinder.ValueFinder.GetValue(source, "stopcause") != "0")
            {
                content += Originator.LangHandAss.MeasurmentWasCancelled+ "\r\n";
            }
        }

        /// <summary>
        /// Replaces the inherited header with a short rule only.
        /// </summary>
        public override void AddHeader(string source, ceTe.DynamicPDF.PageElements.Table2 mainTable)
        {
            PDFContentGenerator.AddShortHr(mainTable);
        }      
    }
}
