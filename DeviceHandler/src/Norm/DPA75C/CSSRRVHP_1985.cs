/*
 * Suppresses all standard-specific PDF and text output when "readonly" is "1". Every other value,
 * including a missing one, falls through to the base class.
 */
using DeviceHandler.DynamicPDF;
using MultiLanguage;
using DeviceHandler.ValueFinder;

namespace DeviceHandler.Norm.DPA75C
{
    class CSSRRVHP_1985 : NormDPA75C
    {
        public override void AddStandardSpecific(string source, TableInfo tableInfo)
        {
            // Only the exact string "1" returns early.
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "1")
                return;


            base.AddStandardSpecific(source, tableInfo);
        }

        public override void AddStandardSpecificTxt(ref string source, ref string content)
        {
            if (ValueFinder.ValueFinder.GetValue(source, "readonly") == "1")
                return;

            base.AddStandardSpecificTxt(ref source, ref content);
        }	
    }
}
