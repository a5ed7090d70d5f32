/*
 * Variant of SingleMeasurement for inline reports: the PDF and text standard-specific sections are
 * produced only when the source's readonly value is exactly "0". The pause rows come from three
 * NormDPA75C helpers, and the main text settings come from NormDPA75C's shared inline text
 * printer.
 */
using DeviceHandler.DynamicPDF;
using DeviceHandler.ValueFinder;

namespace DeviceHandler.Norm.DPA75C
{
    class SingleMeasurement_Inline : SingleMeasurement
    {
        public override void AddStandardSpecific(string source, DeviceHandler.DynamicPDF.TableInfo tableInfo)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") != "0")
                return;

            base.AddStandardSpecific(source, tableInfo);
        }

        protected override int AddStandardSpecificPause(string source, TableInfo tableInfo, int rowNumber)
        {
            // rowNumber is threaded through the helpers, each receiving the value the previous one
            // returned, so their call order fixes the order of the pause rows.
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
