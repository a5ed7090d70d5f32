/*
 * Value type bundling two Value/TanDelta pairs as public double fields.
 */
namespace DeviceHandler.Norm
{
    public struct TargetFrequency
    {
        public double Value1; //Frequency first
        public double TanDelta1;
        public double Value2;
        public double TanDelta2;
    }
}
