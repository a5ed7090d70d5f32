/*
 * Uses the base DPA75C standard-specific output unchanged for this standard and skips it for
 * read-only records. An Inline variant adds pause rows and inline main text.
 */
using ceTe.DynamicPDF;
using DeviceHandler;
using DeviceHandler.DynamicPDF;
using ceTe.DynamicPDF.PageElements;

namespace DeviceHandler.Norm.DPA75C
{
    class JISC2101_1999 : NormDPA75C
    {
        public override void AddStandardSpecific(string source, TableInfo tableInfo)
        {
            // Only the exact value "1" suppresses the output; "0" or any other value goes on to
            // the base method.
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "1") return;

            base.AddStandardSpecific(source, tableInfo);
        }

        public override void AddStandardSpecificTxt(ref string source, ref string content)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "1") return;

            base.AddStandardSpecificTxt(ref source, ref content);
        }
    }

    class JISC2101_1999_Inline : JISC2101_1999
    {
        public override void AddStandardSpecific(string source, TableInfo tableInfo)
        {
            // This is stricter than the parent: only "0" reaches the base, so a readonly value
            // such as "2" prints nothing inline while the parent would print the base rows.
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "0") base.AddStandardSpecific(source, tableInfo);
        }

        protected override int AddStandardSpecificPause(string source, DynamicPDF.TableInfo tableInfo, int rowNumber)
        {
            // Each helper returns the next row index for the one after it.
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
