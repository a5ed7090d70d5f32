/*
 * Inline form of the default norm. Standard-specific PDF and text output is written only when
 * "readonly" is exactly "0". The pause section prints the title, the first pause and the
 * between-tests pause in order, and each call starts at the row index the previous one returned.
 * The main-info text comes from the shared inline text without a stirrer.
 */
using DeviceHandler.DynamicPDF;
using DeviceHandler.ValueFinder;
using MultiLanguage;

namespace DeviceHandler.Norm.DPA75C
{
    class Default_Inline : Default
    {
        public override void AddStandardSpecific(string source, TableInfo tableInfo)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0")
                base.AddStandardSpecific(source, tableInfo);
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
                base.AddStandardSpecificTxt(ref source, ref content);
        }

        protected override void AddMainInfoStandardSpecificText(ref string source, ref string content)
        {
            NormDPA75C.PrintStandardSpecificTxtWithoutStirrerForInline(ref source, ref content);
        }
    }
}
