/*
 * Inline variant that passes standard-specific output on only when "readonly" is "0". Together
 * with the parent's check for "1", any value other than those two also yields no output. The pause
 * section chains the title, the first pause and the between-tests pause, threading the returned
 * row index. The main-info text uses the shared inline text without a stirrer.
 */
using DeviceHandler.ValueFinder;
using DeviceHandler.DynamicPDF;
using MultiLanguage;

namespace DeviceHandler.Norm.DPA75C
{
    class CSSRRVHP_1985_Inline : CSSRRVHP_1985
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
