/*
 * Builds one translator for a given language and text mode, then fills every display and log
 * string the application uses in a single constructor pass. Most strings come from the translator
 * by a numeric id, with English wording passed alongside each id. Others are fixed English
 * literals that do not depend on the chosen language. After construction the strings are read-only
 * to callers. For example, the device report processor reads NoProtocolForDevice,
 * DocBuildProcCrashed and CanNotReadOrWriteFile from here, and reads LanguageTranslator's current
 * text mode, when it turns device output into reports.
 */
namespace ITSLite.ApplicationLayer
{
	using System.Reflection;
	using MultiLanguage;

	/// <summary>
	/// Holds no behaviour beyond its constructor. To show texts in another language or text mode, a
	/// caller has to create a new instance, because nothing here reassigns the strings later.
	/// </summary>
	public class LanguageHandlerAssistant
	{
		/// <summary>
		/// Kept public so that callers can read the translator's CurrentTextMode.
		/// ProcessDeviceOutput passes that mode on when it initialises the report language handler,
		/// so reports follow the same mode as these texts.
		/// </summary>
		public LanguageHandler LanguageTranslator { get; private set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="LanguageHandlerAssistant"/> class. 
		/// </summary>
		/// <param name="language">
		/// The language.
		/// </param>
		/// <param name="textMode">
		/// The text mode.
		/// </param>
		public LanguageHandlerAssistant(string language, TextMode textMode)
		{
			// Must run before every GetAppellation call below, because each of those calls goes
			// through this property. If the translator were null here, the first lookup would
			// throw a NullReferenceException and the instance would not be constructed.
			LanguageTranslator = LanguageHandler.InitInstance(language, textMode);

			this.ProgramName = "ITS Lite";
			// Each id is paired with the English text written next to it. Keep that pairing when
			// adding an entry, so that a translation file and this code agree on what an id means.
			this.DeviceInfo = LanguageTranslator.GetAppellation(5200104, "Device Info");
			this.NoDeviceConnected = LanguageTranslator.GetAppellation(5200105, "No Device Connected");
			this.Ok = LanguageTranslator.GetAppellation(5200106, "OK");
			this.Refresh = LanguageTranslator.GetAppellation(5200107, "Refresh");
			this.Device = LanguageTranslator.GetAppellation(5200108, "Device");
			this.DeviceType = LanguageTranslator.GetAppellation(5200109, "Device Type");
			this.SerialNr = LanguageTranslator.GetAppellation(5200110, "Serial Number");
			this.FwVersion = LanguageTranslator.GetAppellation(5200111, "Firmware Version");
			this.CalibDate = LanguageTranslator.GetAppellation(5200112, "Calibration Date");
			this.KV = LanguageTranslator.GetAppellation(5200113, "kV");
			this.MaxOutPutVoltage = LanguageTranslator.GetAppellation(5200114, "Max. Output Voltage");

			this.About = LanguageTranslator.GetAppellation(5200115, "About");
			this.ProgramVersion = string.Format("ITS Lite Version: {0}", Assembly.GetEntryAssembly().GetName().Version);
			// This and the address block below are literal multi-line strings. They use "\n"
			// breaks and stay the same in every language.
			this.CopyRight = "Copyright © 2015 SOLRETIX GmbH\n"
				+ "All rights reserved. SOLRETIX and the SOLRETIX Logo are\n"
				+ "registered Trademarks and/or registered Trademarks by\n"
				+ "SOLRETIX GmbH 1234 Sampletown/Austria.";
			this.Address = "SOLRETIX GmbH\n\n"
				+ "Sample Street 1\n"
				+ "A-1234 Sampletown/Austria\n\n"
				+ "Tel. +00/0000/0000-0\n"
				+ "Telefax +00/0000/0000-1\n"
				+ "e-mail: office@solretix.example\n"
				+ "internet: www.solretix.example";

			this.Option = LanguageTranslator.GetAppellation(5200116, "Options");
			this.Brows = LanguageTranslator.GetAppellation(5200117, "Browse");
			this.Open = LanguageTranslator.GetAppellation(5200118, "Open");
			this.Language = LanguageTranslator.GetAppellation(5200119, "Language");
			this.Printer = LanguageTranslator.GetAppellation(5200120, "Printer");
			this.Cancel = LanguageTranslator.GetAppellation(5200121, "Cancel");
			this.ErrorMsg = LanguageTranslator.GetAppellation(5200122, "Error");
			this.LogoPathNotCorrect = LanguageTranslator.GetAppellation(
				5200123, "The Logo path is not correct, file does not exist!");
			this.PdfFolderPath = LanguageTranslator.GetAppellation(
				5200124, "The folder path for the pdf-files does not exist!");
			this.PdfAuthor = LanguageTranslator.GetAppellation(5200168, "Author");
			this.TxtFolderPath = LanguageTranslator.GetAppellation(
				5200125, "The folder path for the text files does not exist!");
			this.NewSettingsAreSaved = LanguageTranslator.GetAppellation(
				5200126, "New settings are saved!");
			// The two literal parts are joined into one English text before the call, so a single
			// id covers the whole message.
			this.NonsenseSettings = LanguageTranslator.GetAppellation(
				5200127, "With these settings you do not save or print anything. "
				+ "All protocols will be lost. New settings are saved.");

			this.HandlerLog = LanguageTranslator.GetAppellation(5200128, "Log");
			this.OpenLog = LanguageTranslator.GetAppellation(5200129, "Open Log");
			this.ClearLog = LanguageTranslator.GetAppellation(5200130, "Clear Log");

			this.Help = LanguageTranslator.GetAppellation(5200131, "Help");
			this.Protocols = LanguageTranslator.GetAppellation(5200190, "Protocols");
			// GbText/GbPdf and ProtocolsText/ProtocolsPdf carry the same English words but use
			// different ids. Their translations can therefore differ for each place they are
			// shown.
			this.GbText = LanguageTranslator.GetAppellation(5200138, "Text");
			this.GbPdf = LanguageTranslator.GetAppellation(5200137, "PDF");
			this.ProtocolsPdf = LanguageTranslator.GetAppellation(5200167, "PDF");
			this.ProtocolsText = LanguageTranslator.GetAppellation(5200166, "Text");
			this.Exit = LanguageTranslator.GetAppellation(5200132, "Exit");
			this.NoDriverFound = LanguageTranslator.GetAppellation(5200133, "No Driver found");
			this.IncludeLogo = LanguageTranslator.GetAppellation(5200134, "Include Logo in PDF-File");
			this.MakePdf = LanguageTranslator.GetAppellation(5200136, "Save as PDF-File");
			this.MakeTxt = LanguageTranslator.GetAppellation(5200139, "Save as TXT-File");
			this.PathStyle = LanguageTranslator.GetAppellation(5200140, "Path Style");
			this.SeparatePath = LanguageTranslator.GetAppellation(5200141, "Separate Protocol Save-Paths");
			this.PrintFile = LanguageTranslator.GetAppellation(5200142, "Print File");
			this.CanNotPrint = LanguageTranslator.GetAppellation(5200143, "New Protocol can not be printed");
			this.PathDoNotExists = LanguageTranslator.GetAppellation(5200144, "Path does not exist");
			// The four mode messages are fixed English literals, not looked up through the
			// translator, so they read the same whatever language is active.
			this.ModeNormal = "Mode set to \"Normal\"";
			this.ModeMissingText = "Mode set to \"Missing Text\"";
			this.ModeStandardText = "Mode set to \"Standard Text\"";
			this.ModeTermCode = "Mode set to \"Term Code\"";
			this.Printing = LanguageTranslator.GetAppellation(5200145, "Printing new Protocol. ");
			this.SavedNewPDF = LanguageTranslator.GetAppellation(5200146, "Saved new Pdf-Protocol ");
			this.SavedNewTxt = LanguageTranslator.GetAppellation(5200147, "Saved new Txt-Protocol ");
			this.NewFileButNoAction = LanguageTranslator.GetAppellation(
				5200148, "New protocol detected, but not saved or printed!");
			this.ProgramShutdown = LanguageTranslator.GetAppellation(5200149, "Program is shutting down.");
			this.ClearedLog = LanguageTranslator.GetAppellation(5200150, "File got cleard.");
			this.StartTest = LanguageTranslator.GetAppellation(5200151, "Startet Test");
			this.EndTest = LanguageTranslator.GetAppellation(5200152, "Finished test");
			// HandleFileWriteException shows this message only when the caught exception's type
			// name equals CanNotWriteFileException.Name. Other failures while writing a document
			// get only the DocBuildProcCrashed message.
			this.CanNotReadOrWriteFile = LanguageTranslator.GetAppellation(
				5200153, "Can not read or write file. Check permission on path. Close file if open.");

			// HandleDocumentCreationException uses this as the first line of its error text. It
			// appends "\r\nReport: " with the measurement value and "\r\nDescription: " with the
			// exception message.
			this.DocBuildProcCrashed = LanguageTranslator.GetAppellation(5200154, "Document building process failed.");
			this.NoDeviceFound = LanguageTranslator.GetAppellation(5200155, "No Device found.");
			this.DetectedProblemsWithConn = LanguageTranslator.GetAppellation(
				5200156, "Detected problems with connecting to a device");
			this.CanNotConn = LanguageTranslator.GetAppellation(
				5200157, "Can not connect to device. Is Device in use by an other programs?");
			// This text, ConnectedTo and CanNotConfigure end with a label and ": ". Callers are
			// expected to append the device serial directly after it.
			this.CanNotConnSerial = LanguageTranslator.GetAppellation(
				5200158, "Can not connect device with serial: ");
			this.ConnectedTo = LanguageTranslator.GetAppellation(5200159, "Connected to device with serial: ");
			this.CanNotConfigure = LanguageTranslator.GetAppellation(
				5200160, "Handshake to device failed. USB Serial: ");

			this.DeviceDisconnected = LanguageTranslator.GetAppellation(5200161, "Device removed.");
			this.DeviceConnted = LanguageTranslator.GetAppellation(5200162, "Device connected.");
			this.DeviceDetected = LanguageTranslator.GetAppellation(
				5200163, "Device detected, connecting in progress...");
			this.CanNotGetDeviceList = LanguageTranslator.GetAppellation(
				5200164, "USB failure (reading list of failed devices)");
			this.DeviceHasProblems = LanguageTranslator.GetAppellation(
				5200165, "Communication broken. Please restart your device(s)!");
			this.ProgramAlreadyRunning = LanguageTranslator.GetAppellation(
				5200181, "ITS Lite is already running");
			this.SaveChangesQuestion = LanguageTranslator.GetAppellation(
				5200191, "Settings have changed! Save?");
			this.SaveChanges = LanguageTranslator.GetAppellation(-1, "Save");

			// From here to the end, every string is a fixed English literal and is never passed to
			// the translator. These texts do not change with the language.
			this.ITSLiteStart = "ITS Lite started at: ";
			this.ITSLiteShutdown = "ITS Lite closed at: ";
			this.ProblemWithLangFile = "Problems with the Language File: ";
			this.NoDeviceFoundOnStartUp = "No Device found on Startup";
			// Several of the literals below end in "Serial: " or "device serial: " so that a
			// serial number can be concatenated after them. When joining the pieces, keep the
			// trailing space.
			this.SerialIsNotCorrect = "Serial number is not correct: can not connect to device. "
				+ " Is device in use? Serial: ";
			this.CanNotSetBaudRat = "Can not set baud rate, device serial: ";
			this.CanNotSetCharacteristics = "Can not set device characteristics. "
				+ " Device serial: ";
			this.CanNotSetFlowControl = "Can not set flow control to none, device serial: ";
			this.CanNotSetTimeOut = "Can not set timeouts, device serial: ";
			this.DeviceDisconnectedLog = "Device is disconnected";
			this.ErrorReadingAvailableBytes = "Error reading available bytes in buffer. "
				+ " Connection to device lost?";
			this.CanNotReadBuffer = "Can not read buffer correctly.";

			this.CanNotDetectedDeviceNr = "Can not detect number of devices";
			this.CanNotdetectSerialFromDevice = "Can not detect serial from connected device";
			// WrongDeviceInfo and WrongProtocolList are the exception messages that GetDeviceInfo and
			// GetProtocolList throw when the expected marker is missing.
			this.WrongDeviceInfo = "Device sent wrong device info. parameter!";
			this.WrongProtocolList = "Device sent wrong protocol list parameter!";
			this.ConnectionError = "Connection Error";

			this.ConnectionLost = "Device connection lost?";
			// NoProtocolForDevice is shown when no report creator matches the instrument name prefix.
			this.NoProtocolForDevice = "No Protocol available for this device";
		}

		/// <summary>
		/// Each property has a private setter, and only the constructor above assigns these
		/// properties. A value read here is always the one resolved when this instance was created.
		/// </summary>
		public string ProgramName { get; private set; }

		public string DeviceInfo { get; private set; }

		public string NoDeviceConnected { get; private set; }

		public string Ok { get; private set; }

		public string Refresh { get; private set; }

		public string Device { get; private set; }

		public string DeviceType { get; private set; }

		public string SerialNr { get; private set; }

		public string FwVersion { get; private set; }

		public string CalibDate { get; private set; }

		public string KV { get; private set; }

		public string MaxOutPutVoltage { get; private set; }

		public string About { get; private set; }

		public string ProgramVersion { get; private set; }

		public string CopyRight { get; private set; }

		public string Address { get; private set; }

		public string Option { get; private set; }

		public string Brows { get; private set; }

		public string Open { get; private set; }

		public string Language { get; private set; }

		public string Printer { get; private set; }

		public string Cancel { get; private set; }

		public string ErrorMsg { get; private set; }

		public string LogoPathNotCorrect { get; private set; }

		public string PdfFolderPath { get; private set; }

		public string PdfAuthor { get; private set; }

		public string TxtFolderPath { get; private set; }

		public string NewSettingsAreSaved { get; private set; }

		public string NonsenseSettings { get; private set; }

		public string OpenLog { get; private set; }

		public string ClearLog { get; private set; }

		public string Help { get; private set; }

		public string Protocols { get; private set; }

		public string GbText { get; private set; }

		public string GbPdf { get; private set; }

		public string Exit { get; private set; }

		public string NoDriverFound { get; private set; }

		public string IncludeLogo { get; private set; }

		public string MakePdf { get; private set; }

		public string MakeTxt { get; private set; }

		public string PathStyle { get; private set; }

		public string SeparatePath { get; private set; }

		public string PrintFile { get; private set; }

		public string CanNotPrint { get; private set; }

		public string PathDoNotExists { get; private set; }

		public string ModeNormal { get; private set; }

		public string ModeMissingText { get; private set; }

		public string ModeStandardText { get; private set; }

		public string ModeTermCode { get; private set; }

		public string Printing { get; private set; }

		public string SavedNewPDF { get; private set; }

		public string SavedNewTxt { get; private set; }

		public string NewFileButNoAction { get; private set; }

		public string ProgramShutdown { get; private set; }

		public string ClearedLog { get; private set; }

		public string StartTest { get; private set; }

		public string EndTest { get; private set; }

		public string CanNotReadOrWriteFile { get; private set; }

		public string DocBuildProcCrashed { get; private set; }

		public string NoDeviceFound { get; private set; }

		public string DetectedProblemsWithConn { get; private set; }

		public string CanNotConn { get; private set; }

		public string CanNotConnSerial { get; private set; }

		public string ConnectedTo { get; private set; }

		public string CanNotConfigure { get; private set; }

		public string DeviceDisconnected { get; private set; }

		public string DeviceConnted { get; private set; }

		public string DeviceDetected { get; private set; }

		public string CanNotGetDeviceList { get; private set; }

		public string DeviceHasProblems { get; private set; }

		public string ITSLiteStart { get; private set; }

		public string ITSLiteShutdown { get; private set; }

		public string ProblemWithLangFile { get; private set; }

		public string NoDeviceFoundOnStartUp { get; private set; }

		public string SerialIsNotCorrect { get; private set; }

		public string CanNotSetBaudRat { get; private set; }

		public string CanNotSetCharacteristics { get; private set; }

		public string CanNotSetFlowControl { get; private set; }

		public string CanNotSetTimeOut { get; private set; }

		public string DeviceDisconnectedLog { get; private set; }

		public string ErrorReadingAvailableBytes { get; private set; }

		public string CanNotReadBuffer { get; private set; }

		public string CanNotDetectedDeviceNr { get; private set; }

		public string CanNotdetectSerialFromDevice { get; private set; }

		/// <summary>
		/// GetDeviceInfo and GetProtocolList throw a plain Exception carrying this text or
		/// WrongProtocolList. A caller that catches those exceptions sees these fixed English
		/// messages, whatever language is selected.
		/// </summary>
		public string WrongDeviceInfo { get; private set; }

		public string WrongProtocolList { get; private set; }

		public string ConnectionError { get; private set; }

		public string HandlerLog { get; private set; }

		public string ConnectionLost { get; private set; }

		/// <summary>
		/// CreateReports shows this through ShowErrorInfo and then returns without building any PDF
		/// or text report. No document is created for that device output.
		/// </summary>
		public string NoProtocolForDevice { get; private set; }

		public string ProgramAlreadyRunning { get; private set; }

		public string SaveChangesQuestion { get; private set; }

		public string SaveChanges { get; private set; }

		public string ProtocolsText { get; private set; }

		public string ProtocolsPdf { get; private set; }
	}
}
