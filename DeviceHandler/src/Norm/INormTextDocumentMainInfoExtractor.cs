namespace DeviceHandler.Norm
{
    /// <summary>
    /// This interface defines text measurement value generator methods for all norms
    /// </summary>
    public interface INormTextDocumentMainInfoExtractor
    {
        /// <summary>
        /// Both strings are by reference: implementations append to content and may change source.
        /// </summary>
        void AddMeasurementCalibrationTxt(ref string source, ref string content);

        void GenerateTestValueAreaTxt(ref string source, ref string content);

        void AddExtraInfosTxt(ref string source, ref string content);

        void AddStandardSpecificTxt(ref string source, ref string content);

        /// <summary>
        /// printHeader comes from the creator's printFirstTextHeader, which the norm selector sets.
        /// </summary>
        void AddTextHeader(bool printHeader, ref string content);
    }
}
