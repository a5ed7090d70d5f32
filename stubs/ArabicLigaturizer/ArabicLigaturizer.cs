// Stand-in for the Arabic shaper (ArabicLigaturizer.Shape) that DynamicPDF/Util.cs calls for the
// language "العربية": the served library that has it keeps Shape internal, and a real shaper would
// outgrow its one caller. It appends the characters unshaped. Compiled into DeviceHandler.
using System.Text;

namespace DeviceHandler.DynamicPDF
{
    internal static class ArabicLigaturizer
    {
        internal static void Shape(char[] text, StringBuilder result, int options)
        {
            result.Append(text);
        }
    }
}
