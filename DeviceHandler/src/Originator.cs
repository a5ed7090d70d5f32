using System;
using System.Globalization;
using System.Linq;
using DeviceHandler.Device;
using MultiLanguage;
#pragma warning disable 414
namespace DeviceHandler
{
    /// <summary>
    /// Holds creation methods for different types of report files. (Like Text, PDF)
    /// </summary>
    public static class Originator
    {
        /// <summary>
        /// ThreadStatic gives each thread its own instance, so a thread that never called
        /// InitializeLanguageHandler sees null here; the report builders dereference it without a
        /// check.
        /// </summary>
        [ThreadStatic]
        public static LanguageHandlerAssistant LangHandAss;
        /// <summary>
        /// The language and text mode of this thread's LangHandAss, ThreadStatic like it.
        /// </summary>
        [ThreadStatic]
        static string _language;
        [ThreadStatic]
        static TextMode _textMode;

        /// <summary>
        /// Init the Language-Object
        /// </summary>
        /// <param name="language">Language for Translation, if mode = MultiLangFile</param>
        /// <param name="currMode">Text-Language, Textmode</param>
        /// <returns>true = everything is ok, false = no text mode given</returns>
        public static bool InitializeLanguageHandler(string language, TextMode currMode)
        {
            // With no text mode nothing is initialized and LangHandAss keeps any earlier value, so
            // the caller has to check the result before it builds a report.
            if (currMode == TextMode.None)
                return false;

            // The assistant is rebuilt only when the language or the text mode changes or none
            // exists yet.
            if (LangHandAss == null || string.IsNullOrEmpty(_language) || language != _language || currMode != _textMode)
            {// Languagehandler not initialized yet
                _language = language;
                _textMode = currMode;
                LangHandAss = new LanguageHandlerAssistant(language, currMode);
            }
            return true;
        }

        /// <summary>
        /// Creates a new Text-Document.
        /// </summary>
        /// <param name="source">Source from Device</param>
        /// <param name="returnContainer">Holding paths</param>
        /// <param name="reportCreator">Entrance to report creator own view.</param>
        /// <returns>Source</returns>
		public static string CreateNewTextDocument(string source, ref ValueContainer returnContainer, IReportCreator reportCreator)
		{
			// No text file path means no text report; the source is handed back unchanged.
			if (returnContainer.TxtFilePath != null)
			{
				// Create the Document
                string textDoc = reportCreator.CreateTextDocument(ref source);

                // Empty or whitespace-only output is not written, so no blank report file is ever
                // created.
                if (textDoc != null && textDoc.Trim().Length > 0) 
					reportCreator.SaveTextDocumentToFile(source, returnContainer.TxtFilePath, textDoc);
			}
			// CreateTextDocument takes the source by ref and may change it; the caller gets the
			// possibly updated source back.
			return source;
		}
        /// <summary>
        /// Creates a new PDF-Document.
        /// </summary>
        /// <param name="source">Source from Device</param>
        /// <param name="returnContainer">Holding paths</param>
        /// <param name="reportCreator">Entrance to report creator own view.</param>
        public static void CreateNewPdfDocument(string source, ref ValueContainer returnContainer, IReportCreator reportCreator)
        {
			// The PDF is built when a path is set or PrintDoc is true; in the PrintDoc case
			// PDFFilePath may be null when it reaches SavePDFDocumentToFile.
			if (returnContainer.PDFFilePath != null || returnContainer.PrintDoc)
			{
				// Needs InitializeLanguageHandler to have run on this thread, otherwise
				// LangHandAss is null here.
				reportCreator.DocTextMode = LangHandAss.LanguageTranslator.CurrentTextMode;
				ceTe.DynamicPDF.Document pdfDoc = reportCreator.CreatePDFDocument(source, returnContainer);
				reportCreator.SavePDFDocumentToFile(source, returnContainer.PDFFilePath, pdfDoc);
			}
        }
    }
	/// <summary>
	/// Class holding function for logging into own file
	/// </summary>
	public static class ServiceLogger
	{
		/// <summary>
		/// This function allows logging into a file, provided the installation directory is defined.
		/// The log-name is fixed.
		/// </summary>
		/// <param name="installationDirectory">Don't add \\Log to the path</param>
		/// <param name="logMe">The string to log</param>
		public static void LogString(string installationDirectory, string logMe)
		{
			// Each call adds exactly one line, terminated with CRLF.
			logMe = logMe + "\r\n";
			try
			{
				// Appends to log\ServiceLog.txt under the installation directory; the log folder
				// has to exist already, because StreamWriter does not create it.
				var sw = new System.IO.StreamWriter(installationDirectory + "\\log\\ServiceLog.txt", true);
				sw.Write(logMe);
				sw.Close();
			}
			catch
			{
				// Every I/O failure, whether the path is missing, access is denied or the file is
				// locked, surfaces as this single exception type and the original exception is
				// dropped.
				throw new DeviceHandlerException.CanNotWriteFileException();
			}
		}
	}


    /// <summary>
    /// Appends plain-text report sections to content; every method relies on Originator.LangHandAss
    /// being initialized on the calling thread.
    /// </summary>
    static class TxtContentGenerator
    {
        #region MainHeader
        public static void AddMainInformation(ref string source, ref string content, string protocolTypeName)
        {
            content = content + Originator.LangHandAss.MeasurmentLog + "\r\n\r\n";
            content = content + protocolTypeName + "\r\n";
            // The instrument name is upper-cased with the invariant culture, so the result does
            // not depend on the machine locale.
            content = content + string.Format("{0} {1}:  {2}\r\n"
                , ValueFinder.ValueFinder.GetValue(source, "instrname").ToUpper(CultureInfo.InvariantCulture)
                , Originator.LangHandAss.Version
                , ValueFinder.ValueFinder.GetValue(source, "fwversion"));
            content = content + string.Format("{0}: {1}\r\n"
                , Originator.LangHandAss.SerialNr
                , ValueFinder.ValueFinder.GetValue(source, "serialno"));
            // Needs measdt to be at least 12 characters; if the value is missing, GetValue returns
            // an empty string and the Substring call inside GetDateAsString throws.
            content = content + ValueFinder.ValueFinder.GetDateAsString(
                ValueFinder.ValueFinder.GetValue(source, "measdt")
                , ValueFinder.ValueFinder.DateTimeFormat.yyyyMMddHHmmss);
        }
        public static void AddHr(ref string content)
        {
            content = content + "\r\n_____________________________\r\n\r\n";
        }
        #endregion

        #region Content
        #region TestMode
        public static void AddTextTestModeActive(string source, ref string content)
        {
            string testmode = ValueFinder.ValueFinder.GetValue(source, "mockresult");

            // Any value except empty or "0" counts as test mode being active.
            if (!string.IsNullOrEmpty(testmode) && testmode != "0")
            {
                content = content + "\r\n";
                content = content + Originator.LangHandAss.TestModeActive;
                content = content + "\r\n";
            }
        }
        #endregion
        #region Details
        internal static void AddDTLMainInformationDetail(string source, ref string content, Norm.INormTextDocumentMainInfoExtractor testNorm)
        {
            if (testNorm == null)
                return;
            testNorm.AddMeasurementCalibrationTxt(ref source, ref content);
            AddHr(ref content);
            testNorm.GenerateTestValueAreaTxt(ref source, ref content);
            testNorm.AddExtraInfosTxt(ref source, ref content);
            // Blank dotted line for writing the fluid type on the printed report by hand.
            content = content + "\r\n\r\n" + Originator.LangHandAss.IsolationType + ": \t...............................\r\n";
        }
        internal static void AddDPAMainInformationDetail(string source, ref string content, Norm.INormTextDocumentMainInfoExtractor testNorm, bool printFirstTextHeader)
        {
            if (testNorm == null)
                return;
            testNorm.AddMeasurementCalibrationTxt(ref source, ref content);
            // The order is fixed: calibration, then the optional first header, then the
            // standard-specific block, and only then the header that is always printed followed by
            // the test values.
            testNorm.AddTextHeader(printFirstTextHeader, ref content);
            testNorm.AddStandardSpecificTxt(ref source, ref content);
            testNorm.AddTextHeader(true, ref content);
            testNorm.GenerateTestValueAreaTxt(ref source, ref content);
        }
        #endregion
        #region Performed by
        public static void AddPerformedBy(ref string content)
        {
            content = content + "\r\n\r\n" + Originator.LangHandAss.TestPerformedBy + ":\t.......................";
        }
        #endregion
        #endregion
    }
}
#pragma warning restore 414
