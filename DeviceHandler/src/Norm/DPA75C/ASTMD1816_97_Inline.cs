/*
 * Inline variant of the 36 mm electrode norm. Standard-specific PDF and text output is produced
 * only when "readonly" is "0"; any other value adds nothing. The pause section prints the title,
 * the first pause and the pause between tests, in that order. Each call returns the next free row
 * index, which the following call takes as its starting row.
 */
using DeviceHandler.DynamicPDF;
using MultiLanguage;
using DeviceHandler.ValueFinder;


namespace DeviceHandler.Norm.DPA75C
{
    class ASTMD1816_97_Inline : ASTMD1816_97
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
