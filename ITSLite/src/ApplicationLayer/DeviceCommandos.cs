namespace ITSLite.ApplicationLayer
{
    /// <summary>Requests to the devices, in the form of [ReqMeasList] and [ReqDevInfo].</summary>
    internal static class DeviceCommandos
    {
        /// <summary>The request for one stored record, by the name the device's list gives it.</summary>
        public static string GetReqMeas(string name)
        {
            return "[ReqMeas]\nMeas=" + name + "\nReqTS=3\n\n";
        }
    }
}
