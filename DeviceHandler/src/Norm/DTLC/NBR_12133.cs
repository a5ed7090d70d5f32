/*
 * Uses the ASTMD924_08 layout unchanged, always with the short header rule.
 */
using DeviceHandler.DynamicPDF;

namespace DeviceHandler.Norm.DTLC
{
    class NBR_12133 : ASTMD924_08
    {

    }
}
