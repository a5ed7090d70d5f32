/*
 * Builds the set of report texts for one language and text mode. The constructor first creates a
 * LanguageHandler through InitInstance. It then fills each string property by calling
 * GetAppellation with a numeric key and an English text, except for a few properties set to fixed
 * literals. All values are assigned once in the constructor and can only be read from outside, so
 * an instance never changes language. Originator.InitializeLanguageHandler keeps one instance per
 * thread in LangHandAss and builds a new one only when the language or text mode differs. The text
 * generators read the properties from there while composing a report.
 */
using System;
using MultiLanguage;

namespace DeviceHandler
{
    /// <summary>
    /// Holds the translated texts used in the report documents.
    /// </summary>
    public class LanguageHandlerAssistant
    {
        #region Temp LanguageItems
        /// <summary>
        /// Assigned before any text so the constructor can call through it. It stays public because
        /// Originator.CreateNewPdfDocument reads its CurrentTextMode to set the text mode of the
        /// PDF report creator.
        /// </summary>
        public LanguageHandler LanguageTranslator { get; private set; }
        /// <summary>
        /// Runs every lookup at once, so building an instance costs one GetAppellation call per
        /// translated property. Example: calling InitializeLanguageHandler twice with the same
        /// language and mode reuses the first instance, while switching to another language runs
        /// this constructor again and replaces the whole set.
        /// </summary>
        public LanguageHandlerAssistant(string language, TextMode textMode)
        {
            // Must stay first: every following line calls through LanguageTranslator, which is
            // still null until this assignment.
            LanguageTranslator = LanguageHandler.InitInstance(language, textMode);
            // Keys in the main run climb by one from 5200000 to 5200103 in assignment order. A few
            // later texts use keys outside that run, and no two lookups here share a key, so a new
            // text needs a key that is not yet used in this constructor.
            MeasurmentLog = LanguageTranslator.GetAppellation(5200000, "Measurement log");
            // Set from a literal rather than looked up, so it reads the same whatever language or
            // text mode was passed in.
            SolretixRights = "SOLRETIX GmbH";
            Page = LanguageTranslator.GetAppellation(5200001, "Page");
            // In TxtContentGenerator.AddMainInformation, SerialNr comes before the serial number
            // with a colon. Version, on the next line, follows the upper-cased instrument name and
            // precedes the firmware version.
            SerialNr = LanguageTranslator.GetAppellation(5200002, "Serial Number");
            Version = LanguageTranslator.GetAppellation(5200003, "Version");
            TestPerformedBy = LanguageTranslator.GetAppellation(5200004, "Test performed by");
            MeasurmentInformation = LanguageTranslator.GetAppellation(5200005, "Measurement Information");
            SampleNumber = LanguageTranslator.GetAppellation(5200006, "Sample number");
            ProtocolName = LanguageTranslator.GetAppellation(5200007, "Protocol name");
            Standard = LanguageTranslator.GetAppellation(5200008, "Standard");
            Electrode = LanguageTranslator.GetAppellation(5200009, "Electrode");
            Distance = LanguageTranslator.GetAppellation(5200010, "Distance");
            TestFrequency = LanguageTranslator.GetAppellation(5200011, "Test frequency");
            StandardSpecific = LanguageTranslator.GetAppellation(5200012, "Standard Specific");
            ElectrodeDiameter = LanguageTranslator.GetAppellation(5200013, "Electrode Diameter");
            // Unit symbols such as mm, pF, Hz and kV go through the same lookup as the other
            // texts, so they too depend on the language and text mode given to the constructor.
            Mm = LanguageTranslator.GetAppellation(5200014, "mm");
            TestCell = LanguageTranslator.GetAppellation(5200015, "Test cell");
            Name = LanguageTranslator.GetAppellation(5200016, "Name");
            Type = LanguageTranslator.GetAppellation(5200017, "Type");
            PicoFarad = LanguageTranslator.GetAppellation(5200018, "pF");
            LastCalib = LanguageTranslator.GetAppellation(5200019, "Last calibration");
            TestValues = LanguageTranslator.GetAppellation(5200020, "Test Values");
            Hz = LanguageTranslator.GetAppellation(5200021, "Hz");
            Pause = LanguageTranslator.GetAppellation(5200022, "Pause");
            Filling = LanguageTranslator.GetAppellation(5200023, "Filling");
            TestVoltage = LanguageTranslator.GetAppellation(5200024, "Test voltage");
            VDC = LanguageTranslator.GetAppellation(5200025, "VDC");
            VDCMM = LanguageTranslator.GetAppellation(5200026, "VDC/mm");
            TestTemperature = LanguageTranslator.GetAppellation(5200027, "Test temperature");
            Epsilon = LanguageTranslator.GetAppellation(5200028, "Epsilon");
            VAC = LanguageTranslator.GetAppellation(5200029, "VAC");
            VACMM = LanguageTranslator.GetAppellation(5200030, "VAC/mm");
            // Both temperature unit texts are always loaded; choosing between Celsius and
            // Fahrenheit is left to the code that reads them.
            DegreeCelsius = LanguageTranslator.GetAppellation(5200031, "°C");
            DegreeFahrenheit = LanguageTranslator.GetAppellation(5200032, "°F");
            TanDelta = LanguageTranslator.GetAppellation(5200033, "Tan Delta");
            RhoPlus = LanguageTranslator.GetAppellation(5200034, "Rho+");
            RhoMinus = LanguageTranslator.GetAppellation(5200035, "Rho-");
            OhmM = LanguageTranslator.GetAppellation(5200036, "Ohm * m");
            OhmCm = LanguageTranslator.GetAppellation(5200037, "Ohm * cm");
            At = LanguageTranslator.GetAppellation(5200038, "at");
            MeasurmentResult = LanguageTranslator.GetAppellation(5200039, "Measurement result");
            // Long texts are wrapped over two source lines only for width; each is still a single
            // lookup with one key.
            CriteriaDoNotSatisfyStandard =
                LanguageTranslator.GetAppellation(5200040, "Criteria do not satisfy standards!");
            CriteriaSatisfyStandard = LanguageTranslator.GetAppellation(5200041, "Criteria satisfy standards!");
            MeasurementCanceldBeforFirstTest =
                LanguageTranslator.GetAppellation(5200042, "Measurement cancelled befor first test.");
            MeasurmentCompletedSuccessfully = LanguageTranslator.GetAppellation(5200043, "Measurement completed successfully!");
            MeasurmentIstNotCompletedSuccessfully =
                LanguageTranslator.GetAppellation(5200044, "Measurement is not completed succesfully!");
            MeasurmentWasCancelled = LanguageTranslator.GetAppellation(5200045, "Measurement was cancelled!");
            MeasurmentValuesMarkedWith =
                LanguageTranslator.GetAppellation(5200046, "Measured values marked with \"*\" are not considered.");
            Temperature = LanguageTranslator.GetAppellation(5200047, "Temperature");
            Test = LanguageTranslator.GetAppellation(5200048, "Test");
            KV = LanguageTranslator.GetAppellation(5200049, "kV");
            NominalVoltage = LanguageTranslator.GetAppellation(5200050, "Nominal Voltage");
            TotalAverage = LanguageTranslator.GetAppellation(5200051, "Total average");
            TotalDeviation = LanguageTranslator.GetAppellation(5200052, "Total deviation");
            TotalAvgOfDev = LanguageTranslator.GetAppellation(5200053, "All Avg. value of stad. deviation");
            AvgValue = LanguageTranslator.GetAppellation(5200054, "Avg. value");
            StandardDeviation = LanguageTranslator.GetAppellation(5200055, "Standard deviation");
            AvgValueOfStandardDeviation = LanguageTranslator.GetAppellation(5200056, "Avg. value of standard deviation");
            AllAvgValueOfStandardDeviation =
                LanguageTranslator.GetAppellation(5200057, "All Avg. value of standard deviation");
            First = LanguageTranslator.GetAppellation(5200058, "First");
            Min = LanguageTranslator.GetAppellation(5200059, "min");
            StirrerFirst = LanguageTranslator.GetAppellation(5200060, "Stirrer first");
            // Takes key 5200135, outside the consecutive run, while the neighbouring assignments
            // keep their sequence numbers 5200060 and 5200061.
            StirrerSecond = LanguageTranslator.GetAppellation(5200135, "Stirrer Second");
            BetweenTests = LanguageTranslator.GetAppellation(5200061, "Between Tests");
            RateOfRise = LanguageTranslator.GetAppellation(5200062, "Rate of Rise");
            Number = LanguageTranslator.GetAppellation(5200063, "Number");
            KVS = LanguageTranslator.GetAppellation(5200064, "kV/s");
            MaxOutputVoltage = LanguageTranslator.GetAppellation(5200065, "Max. Output Voltage");
            Template = LanguageTranslator.GetAppellation(5200066, "Template");
            ContinuousStirring = LanguageTranslator.GetAppellation(5200067, "Continuous stirring");
            FatigueTest = LanguageTranslator.GetAppellation(5200068, "Fatigue test");
            TanDeltaE3 = LanguageTranslator.GetAppellation(5200069, "Tan Delta [e-3]");
            AirMoisture = LanguageTranslator.GetAppellation(5200070, "Air moisture/Room temperature");
            TheTestResultIsWithinThe95ExpectedRange =
                LanguageTranslator.GetAppellation(5200071, "The test result is within the 95% expected range");
            // The percentages in these criteria texts are wording only; nothing in this class
            // compares a measurement against them.
            Range120OfMeanValue = LanguageTranslator.GetAppellation(5200072, "Range > 120% of mean value.");
            Range92OfMeanValue = LanguageTranslator.GetAppellation(5200073, "Range > 92% of mean value.");
            TestCriterionSingleOperationPrecision =
                LanguageTranslator.GetAppellation(5200074, "The criterion <Single Operator Precision> has been met.");
            TheCriterionMultilaborityPrecision =
                LanguageTranslator.GetAppellation(5200075, "The criterion <Multilabority Precision> has been met.");
            OverAllRangeGreater151 =
                LanguageTranslator.GetAppellation(5200076, "Overall range > 151 % of Mean Value.");
            SmGreater20 = LanguageTranslator.GetAppellation(5200077, "S/M > 20%.");
            NeedAnOtherFilling = LanguageTranslator.GetAppellation(5200078, "Need a other Filling.");
            AvgValueOfStandardDeviationGreater10 =
                LanguageTranslator.GetAppellation(5200079, "Avg. value of standard deviation > 10 %.");
            AdditionalFilling = LanguageTranslator.GetAppellation(5200080, "Additional filling");
            Percent = LanguageTranslator.GetAppellation(5200081, "%");
            Mushroom = LanguageTranslator.GetAppellation(5200082, "Mushroom");
            Ball = LanguageTranslator.GetAppellation(5200083, "Ball");
            Classic = LanguageTranslator.GetAppellation(5200084, "Classic");
            At50Hz = LanguageTranslator.GetAppellation(5200085, "at 50 Hz");
            At60Hz = LanguageTranslator.GetAppellation(5200086, "at 60 Hz");
            WithstandVoltage = LanguageTranslator.GetAppellation(5200087, "Withstand voltage");
            Yes = LanguageTranslator.GetAppellation(5200088, "Yes");
            Step = LanguageTranslator.GetAppellation(5200089, "Step");
            StepVoltage = LanguageTranslator.GetAppellation(5200090, "Step voltage");
            Duration = LanguageTranslator.GetAppellation(5200091, "Duration");
            After = LanguageTranslator.GetAppellation(5200092, "after");
            Sec = LanguageTranslator.GetAppellation(5200093, "sec");
            AtWithstandVoltage = LanguageTranslator.GetAppellation(5200094, "At withstand voltage");
            Breakdown = LanguageTranslator.GetAppellation(5200095, "Breakdown");
            OnRaisingTheVoltage = LanguageTranslator.GetAppellation(5200096, "On raising the voltage");
            BreakdownTester = LanguageTranslator.GetAppellation(5200097, "Breakdown tester");
            DissipationFactorMEasuringBridge =
                LanguageTranslator.GetAppellation(5200098, "Dissipation factor measuring bridge");
            ConductanceG = LanguageTranslator.GetAppellation(5200099, "Conductance G");
            S = LanguageTranslator.GetAppellation(5200100, "S");
            CapacityC = LanguageTranslator.GetAppellation(5200101, "Capacity C");
            F = LanguageTranslator.GetAppellation(5200102, "F");
            TangentDeltaDriftGreaterThan2 =
                LanguageTranslator.GetAppellation(5200103, "Tangent Delta Drift greater than 2%!");
            // From here on the keys leave the 5200000 to 5200103 run. They use 5200192 to 5200196
            // and two keys in the 6000000 range.
            WithoutStirring = LanguageTranslator.GetAppellation(5200192, "Without Stirrer");
            SingleMeasurement = LanguageTranslator.GetAppellation(5200193, "Single Measurment");
            IsolationType = LanguageTranslator.GetAppellation(6001331, "Type of insulating fluid");
            UserDefined = LanguageTranslator.GetAppellation(6000009, "User-defined measurement");
            // The only lookup with -1 as its key; how that key is resolved is up to
            // LanguageHandler, not this class.
            QuickTest = LanguageTranslator.GetAppellation(-1, "Quick test");
            NodeVoltageOutsideTolerance = LanguageTranslator.GetAppellation(5200194,
                "Measured values with (*): Output voltage outside the tolerance range.");
            // Read by TxtContentGenerator.AddTextTestModeActive. That method writes it on its own
            // line only when the source's mockresult value is neither empty nor "0".
            TestModeActive = LanguageTranslator.GetAppellation(5200196, "Test Mode is active");

            // Low Meas Resulthandle values
            UnknownMeasResHandle = "Unknown MeasResHandle value, source error";
            // Like the line above, these error texts are plain English literals that never pass
            // through the translator, so they ignore language and text mode.
            UnknownElectrodes = "Unkown Electrodes";
            IncorrectMessage = "Incorrect Message";
            UnknownMethod = "Unknown Method in source detected.";
            CanNotReadOrWriteFile = "Can not read or write file. Check permission on path. Close file if open.";
        }
        #endregion
        #region not user interface - response handling
        #region Values
        /// <summary>
        /// Every property below has a private setter and is assigned only in the constructor, so
        /// callers can read a text but never replace it. MeasurmentLog opens the text report,
        /// followed by two line breaks.
        /// </summary>
        public string MeasurmentLog { get; private set; }
        public string SolretixRights { get; private set; }
        public string Page { get; private set; }
        public string SerialNr { get; private set; }
        public string Version { get; private set; }
        /// <summary>
        /// AddPerformedBy appends this after two line breaks, followed by a colon, a tab and a
        /// dotted line.
        /// </summary>
        public string TestPerformedBy { get; private set; }
        public string MeasurmentInformation { get; private set; }
        public string SampleNumber { get; private set; }
        public string ProtocolName { get; private set; }
        public string Standard { get; private set; }
        public string Electrode { get; private set; }
        public string Distance { get; private set; }
        public string TestFrequency { get; private set; }
        public string StandardSpecific { get; private set; }
        public string ElectrodeDiameter { get; private set; }
        /// <summary>
        /// Holds the looked-up unit text for millimetres; like the other unit properties it is a
        /// separate text, not part of a label.
        /// </summary>
        public string Mm { get; private set; }
        public string TestCell { get; private set; }
        public string Name { get; private set; }
        public string Type { get; private set; }
        public string PicoFarad { get; private set; }
        public string LastCalib { get; private set; }// Calib
        public string TestValues { get; private set; }
        public string Hz { get; private set; }
        public string Pause { get; private set; }
        public string Filling { get; private set; }
        public string TestVoltage { get; private set; }
        public string VDC { get; private set; }
        public string VDCMM { get; private set; }
        public string TestTemperature { get; private set; }
        public string Epsilon { get; private set; }
        public string VAC { get; private set; }
        public string VACMM { get; private set; }
        public string DegreeCelsius { get; private set; }
        public string DegreeFahrenheit { get; private set; }
        public string TanDelta { get; private set; }
        public string RhoPlus { get; private set; }
        public string RhoMinus { get; private set; }
        public string OhmM { get; private set; }
        public string OhmCm { get; private set; }
        /// <summary>
        /// Short words such as At, After and Sec are stored as separate texts; how they are joined
        /// with values is left to the code that reads them.
        /// </summary>
        public string At { get; private set; }
        public string MeasurmentResult { get; private set; }
        public string CriteriaDoNotSatisfyStandard { get; private set; }
        public string CriteriaSatisfyStandard { get; private set; }
        public string MeasurementCanceldBeforFirstTest { get; private set; }
        public string MeasurmentCompletedSuccessfully { get; private set; }
        public string MeasurmentIstNotCompletedSuccessfully { get; private set; }
        public string MeasurmentWasCancelled { get; private set; }
        /// <summary>
        /// Separate from NodeVoltageOutsideTolerance, which also explains a "*" marking but uses
        /// its own key, 5200194.
        /// </summary>
        public string MeasurmentValuesMarkedWith { get; private set; }
        public string Temperature { get; private set; }
        public string Test { get; private set; }
        public string KV { get; private set; }
        public string NominalVoltage { get; private set; }
        public string TotalAverage { get; private set; }
        public string TotalDeviation { get; private set; }
        /// <summary>
        /// TotalAvgOfDev (key 5200053) and AllAvgValueOfStandardDeviation (key 5200057) are
        /// separate lookups, so their translations are kept independently even though their English
        /// texts are close.
        /// </summary>
        public string TotalAvgOfDev { get; private set; }
        public string AvgValue { get; private set; }
        public string StandardDeviation { get; private set; }
        public string AvgValueOfStandardDeviation { get; private set; }
        public string AllAvgValueOfStandardDeviation { get; private set; }
        public string First { get; private set; }
        public string Min { get; private set; }
        public string StirrerFirst { get; private set; }
        public string StirrerSecond { get; private set; }
        public string BetweenTests { get; private set; }
        public string RateOfRise { get; private set; }
        public string Number { get; private set; }
        public string KVS { get; private set; }
        public string MaxOutputVoltage { get; private set; }
        public string Template { get; private set; }
        public string ContinuousStirring { get; private set; }
        public string FatigueTest { get; private set; }
        public string TanDeltaE3 { get; private set; }
        public string AirMoisture { get; private set; }
        public string TheTestResultIsWithinThe95ExpectedRange { get; private set; }
        public string Range120OfMeanValue { get; private set; }
        public string Range92OfMeanValue { get; private set; }
        public string TestCriterionSingleOperationPrecision { get; private set; }
        public string TheCriterionMultilaborityPrecision { get; private set; }
        public string OverAllRangeGreater151 { get; private set; }
        public string SmGreater20 { get; private set; }
        public string NeedAnOtherFilling { get; private set; }
        public string AvgValueOfStandardDeviationGreater10 { get; private set; }
        public string AdditionalFilling { get; private set; }
        public string Percent { get; private set; }
        public string Mushroom { get; private set; }
        public string Ball { get; private set; }
        public string Classic { get; private set; }
        /// <summary>
        /// Two fixed-frequency phrases with their own keys, kept apart from At and Hz, which are
        /// looked up as single words.
        /// </summary>
        public string At50Hz { get; private set; }
        public string At60Hz { get; private set; }
        public string WithstandVoltage { get; private set; }
        public string Yes { get; private set; }
        public string Step { get; private set; }
        public string StepVoltage { get; private set; }
        public string Duration { get; private set; }
        public string After { get; private set; }
        public string Sec { get; private set; }
        public string AtWithstandVoltage { get; private set; }
        public string Breakdown { get; private set; }
        public string OnRaisingTheVoltage { get; private set; }
        public string BreakdownTester { get; private set; }
        public string DissipationFactorMEasuringBridge { get; private set; }
        public string ConductanceG { get; private set; }
        public string S { get; private set; }
        public string CapacityC { get; private set; }
        public string F { get; private set; }
        public string TangentDeltaDriftGreaterThan2 { get; private set; }
        #region trhowspecifics
        /// <summary>
        /// The five properties in this region hold the fixed English literals set at the end of the
        /// constructor, not translated texts.
        /// </summary>
        public string UnknownMeasResHandle { get; private set; }
        public string UnknownElectrodes { get; private set; }
        public string IncorrectMessage { get; private set; }
        public string UnknownMethod { get; private set; }
        public string CanNotReadOrWriteFile { get; private set; }
        #endregion
        /// <summary>
        /// Declared after the error texts but filled among the translated texts in the constructor;
        /// the declaration order has no effect on the values.
        /// </summary>
        public string WithoutStirring { get; private set; }
        public string SingleMeasurement { get; private set; }
        /// <summary>
        /// AddDTLMainInformationDetail appends this after two line breaks, with a colon, a tab and
        /// a dotted line, at the end of its detail block.
        /// </summary>
        public string IsolationType { get; private set; }
        public string UserDefined { get; private set; }
        public string QuickTest { get; private set; }
        public string NodeVoltageOutsideTolerance { get; private set; }
        /// <summary>
        /// Callers read it through Originator.LangHandAss, so it reflects the language of the
        /// assistant built last on the calling thread.
        /// </summary>
        public string TestModeActive { get; private set; }
        #endregion
        #endregion
    }
}
