/*
 * Inline variant of Withstand: its PDF and text settings sections are produced only when the
 * source's readonly value is "0". Pause rows come from three chained NormDPA75C helpers.
 * Withstand's AddStandardSpecificTxt calls the overridden main-info method, so the inline text is
 * NormDPA75C's shared inline printer output followed by the template text.
 */
using DeviceHandler.DynamicPDF;
using DeviceHandler.ValueFinder;

namespace DeviceHandler.Norm.DPA75C
{
    class Withstand_Inline : Withstand
    {
        public override void AddStandardSpecific(string source, TableInfo tableInfo)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") != "0")
                return;

            base.AddStandardSpecific(source, tableInfo);
        }

        protected override int AddStandardSpecificPause(string source, TableInfo tableInfo, int rowNumber)
        {
            // Each helper starts at the row number the previous one returned, so the call order
            // fixes the order of the pause rows.
            rowNumber = NormDPA75C.PrintPauseTitle(tableInfo, rowNumber);
            rowNumber = NormDPA75C.PrintFirstPause(source, tableInfo, rowNumber);
            rowNumber = NormDPA75C.PrintBetweenTestsPause(source, tableInfo, rowNumber);
            return rowNumber;
        }

        public override void AddStandardSpecificTxt(ref string source, ref string content)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") != "0")
                return;

            base.AddStandardSpecificTxt(ref source, ref content);
        }

        protected override void AddMainInfoStandardSpecificText(ref string source, ref string content)
        {
            NormDPA75C.PrintStandardSpecificTxtWithoutStirrerForInline(ref source, ref content);
        }
    }

}
