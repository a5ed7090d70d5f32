/*
 * Uses every NormDPA75C behaviour unchanged and adds no overrides.
 */
using DeviceHandler.DynamicPDF;
using MultiLanguage;
using DeviceHandler.ValueFinder;

namespace DeviceHandler.Norm.DPA75C
{
    class Default : NormDPA75C
    {
    }   
}
