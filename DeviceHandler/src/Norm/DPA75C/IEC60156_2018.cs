/*
 * Writes the standard-specific section as PDF rows and as text. When "readonly" is "0", this is
 * left entirely to the base class. With any other value, this class writes a bold heading into row
 * 0 and the stirring mode into row 1, so both rows must already exist. The text output has the
 * same heading and mode line.
 */
using MultiLanguage;
using DeviceHandler.DynamicPDF;
using DeviceHandler.ValueFinder;

namespace DeviceHandler.Norm.DPA75C
{
    class IEC60156_2018 : NormDPA75C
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
                row.Cells.Add(new CellInfo(Originator.LangHandAss.StandardSpecific) { Font = PDFContentGenerator.GetBoldFont(), ColumnSpan = 3 });
                // A "permanentstirrer" value of "1" selects continuous stirring, and any other
                // value selects no stirring.
                string item = ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1" ? Originator.LangHandAss.ContinuousStirring : Originator.LangHandAss.WithoutStirring;
                row = tableInfo.Rows[1];
                row.Cells.Add(new CellInfo(item) { ColumnSpan = 3 });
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
                // The heading is followed by a blank line before the stirring-mode line.
                content += Originator.LangHandAss.StandardSpecific + " \r\n\r\n";
                content += (ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1" ? Originator.LangHandAss.ContinuousStirring : Originator.LangHandAss.WithoutStirring) + "\r\n";
            }
        }
    }
}
