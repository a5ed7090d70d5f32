/*
 * Holds the keys, as compile-time constants, under which values are named in the device source
 * text. The report creators pass their own literals ("method", "meas", "measdt",
 * "permanentstirrer", "readonly") to ValueFinder.GetValue rather than these constants, so a value
 * changed here is not picked up by them. Because these are const, their values are copied into any
 * calling assembly when it is compiled, and that assembly must be rebuilt to see a change.
 */
namespace DeviceHandler
{
    public static class CommandProperties
    {
        //Collection common properties
        public const string InstrName = "instrname";
        public const string FwVersion = "fwversion";
        public const string Norm = "norm";
        public const string SerialNo = "serialno";
        /// <summary>
        /// SaveTextDocumentToFile reads the value under this key as the text file's name, with each
        /// invalid file-name character replaced by '-'.
        /// </summary>
        public const string Meas = "meas";
        public const string Pause1 = "pause1";
        public const string Stirrer1 = "stirrer1";
        public const string Stirrer = "stirrer";
        public const string RateOfRise = "rateofrise";
        public const string Pause = "pause";
        /// <summary>
        /// The inline report creator prints the first header for some methods only when the value
        /// under this key is "1" or the value under readonly is "0".
        /// </summary>
        public const string PermanentStirrer = "permanentstirrer";
        public const string TestInfinite = "testinfinite";
        public const string NumOfTests = "numoftests";
        public const string MaxOutVolt = "maxoutvolt";
        public const string MeasResHandle = "measreshandle";
        public const string Electrodes = "electrodes";
        public const string Spacing = "spacing";
        public const string SpacingUnit = "spacingUnit";
        public const string StopCause = "stopcause";
        public const string Temperature = "temperature";
        public const string TempUnit = "tempunit";
        public const string Frequency = "frequency";
        public const string AllAverage = "allaverage";
        public const string AllDeviation = "alldeviation";
        public const string AllRatio = "allratio";
        public const string AllEvaluation = "allevaluation";
        /// <summary>
        /// The report creators search the source for "MeasSer" and "MeasSer0" with a case-sensitive
        /// Contains, which does not match this lowercase spelling.
        /// </summary>
        public const string MeasSer = "measser";
        /// <summary>
        /// The report creators switch on the value under this key, "0" to "12"; any other value
        /// makes them throw UnknownMethod.
        /// </summary>
        public const string Method = "method";
        public const string ReadOnly = "readonly";
        /// <summary>
        /// The text save parses the value under this key with the exact format yyyyMMddHHmmss, so
        /// it must be 14 digits or parsing throws.
        /// </summary>
        public const string MeasDt = "measdt";
        public const string ProbeNr = "probenr";
        public const string CellType = "celltype";
        public const string CellSerialNbr = "cellserialnbr";
        public const string CellName = "cellname";
        public const string CellCalib = "cellcalib";
        public const string CellConstant = "cellconstant";
        public const string AllAverageTDFrequ1 = "allaveragetd_frequ1";
        public const string AllAverageTD1 = "allaveragetd1";
        public const string AllAverageTDFrequ2 = "allaveragetd_frequ2";
        public const string AllAverageTD2 = "allaveragetd2";
        public const string AllAverageER = "allaverageer";
        public const string FinalResult = "finalresult";
        public const string MockResult = "mockresult";
    }
}
