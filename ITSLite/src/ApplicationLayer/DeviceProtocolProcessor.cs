namespace ITSLite.ApplicationLayer
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;

	using ITSLite.Properties;

	using DeviceHandler;
	using DeviceHandler.Device;
	using DeviceHandler.DeviceHandlerException;
    using DeviceHandler.ValueFinder;

	/// <summary>
	/// The device sends device reports in a serial data stream. This type is for processing such data.
	/// </summary>
	internal class DeviceProtocolProcessor
	{
		private readonly ProPushController protPusherController;

	    /// <summary>
	    /// DeviceInline can only be set from outside; it is read when the report creator is chosen.
	    /// </summary>
	    public bool DeviceInline { private get; set; }
        
		/// <summary>
		/// Initializes a new instance of the <see cref="DeviceProtocolProcessor"/> class. 
		/// </summary>
		/// <param name="controller">
		/// A controller.
		/// </param>
		public DeviceProtocolProcessor(ProPushController controller)
		{
			this.protPusherController = controller;
		}

		/// <summary>
		/// Translates the serial output from an SOLRETIX device (example: DPA plus 800) to the 
		/// appropriate report.
		/// </summary>
		/// <param name="source">
		/// The source.
		/// </param>
		/// <param name="informUser">
		/// Informs the user.
		/// </param>
		/// <param name="language">
		/// The language.
		/// </param>
		public void ProcessDeviceOutput(string source, bool informUser, string language)
		{
			if (string.IsNullOrEmpty(source))
			{
				return;
			}

			// Input without "UpdMeas" is not a measurement report and is dropped without any
			// message.
			if (!source.Contains("UpdMeas"))
			{
				return; // not a valid report
			}

			// FilterMessage must run before any value lookup, so that keys are read from the
			// measurement record and not from a preceding one.
			source = FilterMessage(source); // filter messages which are including UpdMeas
			Settings currSetting = Settings.Default;
			var newContainer = new ValueContainer();

            // The folder suffix is "\" + instrname + " - " + serialno, for example "\DPA plus 800
            // - 12345". It is appended only when SplitPath is set, so each instrument gets its own
            // subfolder.
            string extraPath = @"\" + DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "instrname") + " - " + DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "serialno");
            SetPdfFilePath(currSetting, ref newContainer, extraPath);
            SetPdfReportsAuthor(currSetting, ref newContainer);
            SetTextFilePath(currSetting, ref newContainer, extraPath);

			// PrintDoc is only taken from the settings when the user is to be informed; otherwise
			// the container keeps its own default.
			SetReportPrintFlag(informUser, currSetting, ref newContainer);
			newContainer = AddReportLogo(currSetting, newContainer);
			// The language handler is initialised after the paths and logo are set but before any
			// report is built, in the text mode that the tray's translator is in. If it fails,
			// nothing is created or printed and no error is shown here.
			if (!Originator.InitializeLanguageHandler(language, this.protPusherController.LangHandlerAssist.LanguageTranslator.CurrentTextMode))
			{
				return;
			}

			CreateReports(ref source, ref newContainer);
			this.protPusherController.PrintCreatedPdfReport(newContainer, informUser);
		}

	    private static void SetReportPrintFlag(bool informUser, Settings currSetting, ref ValueContainer newContainer)
	    {
	        if (informUser)
	        {
	            newContainer.PrintDoc = currSetting.print;
	        }
	    }

		private static readonly string SoftwareInstallationPath = Settings.Default.softwareInstallationPath; 
        private ValueContainer AddReportLogo(Settings currSetting, ValueContainer newContainer)
        {
            if (currSetting.addLogo)
            {
                AddClientLogo(currSetting, ref newContainer);
            }
            else
            {
                AddSolretixLogo(ref newContainer);
            }

            return newContainer;
        }

		private static void SetTextFilePath(Settings currSetting, ref ValueContainer newContainer, string extraPath)
		{
			// When saveTxt is off, TxtFilePath is left unset on the container.
			if (currSetting.saveTxt)
			{
				if (currSetting.SplitPath)
				{
					newContainer.TxtFilePath = currSetting.txtPath + extraPath;
				}
				else
				{
					newContainer.TxtFilePath = currSetting.txtPath;
				}
			}
		}

		private static void SetPdfFilePath(Settings currSetting, ref ValueContainer newContainer, string extraPath)
		{
			// When savePdf is off, PDFFilePath is left unset on the container.
			if (currSetting.savePdf)
			{
				if (currSetting.SplitPath)
				{
					newContainer.PDFFilePath = currSetting.pdfPath + extraPath;
				}
				else
				{
					newContainer.PDFFilePath = currSetting.pdfPath;
				}
			}
		}

		private static void SetPdfReportsAuthor(Settings currSetting, ref ValueContainer newContainer)
		{
			newContainer.PDFAuthor = currSetting.pdfAuthor;
		}

		private void AddClientLogo(Settings currSetting, ref ValueContainer newContainer)
		{
			// LogoPath is set before the file is read, so it stays set even when loading fails and
			// LogoSize is left unset. The error is only logged.
			newContainer.LogoPath = currSetting.logoPath;
			try
			{
				using (var reader = new StreamReader(currSetting.logoPath))
				using (var logo = new System.Drawing.Bitmap(reader.BaseStream))
				{
					float dpi = logo.HorizontalResolution;
					// This converts the logo width from pixels to centimetres using the image's
					// horizontal DPI. Example: 300 px at 96 dpi gives 300 * 2.54 / 96 ≈ 7.94.
					newContainer.LogoSize = (logo.Width * 2.540) / dpi;
					reader.Close();
				}
			}
			catch (Exception ex)
			{
				this.protPusherController.LogError(ex.ToString(), ex);
			}
		}

		private void AddSolretixLogo(ref ValueContainer newContainer)
		{
			try
			{
                // The bundled banner is used whenever the client logo is switched off. Its path is
                // relative to the installation path read once from the settings.
                newContainer.LogoPath = SoftwareInstallationPath + @"\Images\SolretixBannerv2.bmp";
				using (var reader = new StreamReader(newContainer.LogoPath))
				using (var logo = new System.Drawing.Bitmap(reader.BaseStream))
				{
					float dpi = logo.HorizontalResolution;
					newContainer.LogoSize = (logo.Width * 2.540) / dpi;
					reader.Close();
				}
			}
			catch (Exception ex)
			{
				this.protPusherController.LogError(ex.ToString(), ex);
			}
		}

		private void CreateReports(ref string source, ref ValueContainer newContainer)
		{
			IReportCreator reportCreator = this.GetReportCreator(source);
			if (reportCreator == null)
			{
				this.protPusherController.ShowErrorInfo(this.protPusherController.LangHandlerAssist.NoProtocolForDevice, null);
				return;
			}

            // A stopcause of "1" skips both protocols. The caller still goes on to
            // PrintCreatedPdfReport with the container. The PDF is built before the text protocol,
            // and only the text step may replace source through ref.
            if (ValueFinder.GetValue(source, "stopcause") != "1")
            {
                CreatePdfProtocol(source, ref newContainer, reportCreator);
                CreateTextProtocol(ref source, ref newContainer, reportCreator);
            }
		}

		private void CreateTextProtocol(ref string source, ref ValueContainer newContainer, IReportCreator reportCreator)
		{
			try
			{
				// The text creator's result replaces source for the caller.
				source = Originator.CreateNewTextDocument(source, ref newContainer, reportCreator);
			}
			catch (Exception ex)
			{
				// A write failure may show two messages: the file permission hint and then the
				// generic build failure with the report number from "meas".
				HandleFileWriteException(ex);
                HandleDocumentCreationException(ex, ValueFinder.GetValue(source, "meas"));
			}
		}

		private void CreatePdfProtocol(string source, ref ValueContainer newContainer, IReportCreator reportCreator)
		{
			try
			{
				Originator.CreateNewPdfDocument(source, ref newContainer, reportCreator);
			}
			catch (Exception ex)
			{
				HandleFileWriteException(ex);
                HandleDocumentCreationException(ex, ValueFinder.GetValue(source, "meas"));
			}
		}

	    private void HandleDocumentCreationException(Exception e, string reportNumber)
	    {
	        this.protPusherController.ShowErrorInfo(
	            this.protPusherController.LangHandlerAssist.DocBuildProcCrashed +
	            "\r\nReport: " + reportNumber + "\r\nDescription: " + e.Message, e);
	    }

	    private void HandleFileWriteException(Exception ex)
	    {
	        // The exception is matched by its type name, not by its type, so only the short class
	        // name has to agree.
	        if (ex.GetType().Name == CanNotWriteFileException.Name)
	        {
	            this.protPusherController.ShowErrorInfo(
	                this.protPusherController.LangHandlerAssist.CanNotReadOrWriteFile, ex);
	        }
	    }

		private static string FilterMessage(string source)
		{
			string tempSource;
			// A message with more than one "[" holds several records; it is cut to start at the
			// "[" just before "UpdMeas". Example: "[UpdDevInfo ...][UpdMeas ..." becomes "[UpdMeas
			// ...". A message with at most one "[" is kept whole.
			if (source.IndexOf("[") != source.LastIndexOf("["))
			{
				int indexOf = source.IndexOf("UpdMeas");
				indexOf -= 1; // for the "["
				tempSource = source.Substring(indexOf);
			}
			else
			{
				tempSource = source;
			}

			return tempSource;
		}

		/// <summary>
		/// Processes an device info string from an SOLRETIX device into a string[] with string elements.
		/// </summary>
		/// <param name="source">
		/// The source.
		/// </param>
		/// <returns>
		/// A string[] with the device info inside.
		/// </returns>
		public string[] GetDeviceInfo(string source)
		{
			// Fixed order of the result: 0 serial number, 1 firmware version, 2 calibration date,
			// 3 output, 4 instrument name.
			var deviceInfoRes = new string[5];
			if (!source.Contains("UpdDevInfo"))
			{
				throw new Exception(this.protPusherController.LangHandlerAssist.WrongDeviceInfo);
			}

			deviceInfoRes[0] = ValueFinder.GetValue(source, "SerialNo");
			deviceInfoRes[1] = ValueFinder.GetValue(source, "FWVersion");
			deviceInfoRes[2] = ValueFinder.GetValue(source, "CalibDT");
			deviceInfoRes[3] = ValueFinder.GetValue(source, "Output");
			deviceInfoRes[4] = ValueFinder.GetValue(source, "InstrName");

			return deviceInfoRes;
		}

		/// <summary>
		/// Gets the protocol list from an device report.
		/// </summary>
		/// <param name="source">
		/// The source.
		/// </param>
		/// <returns>
		/// An enumerator with protocol strings.
		/// </returns>
		public IEnumerable<string> GetProtocolList(string source)
		{
			// The result always has 10 slots. Keys are Meas00 to Meas09, and reading stops at the
			// first lookup that throws, so later slots stay null.
			var onDeviceProtocols = new string[10];
			if (!source.Contains("UpdMeasList"))
			{
				throw new Exception(this.protPusherController.LangHandlerAssist.WrongProtocolList);
			}

			for (int i = 0; i < 10; i++)
			{
				try
				{
					onDeviceProtocols[i] = ValueFinder.GetValue(source, "Meas0" + i);
				}
				catch
				{
					break;
				}
			}

			return onDeviceProtocols;
		}

		/// <summary>
		/// A helper to get the right report creator for the source.
		/// </summary>
		/// <param name="source">
		/// The source.
		/// </param>
		/// <returns>
		/// The right report creator for the source.
		/// </returns>
		/// <exception cref="Exception">
		/// exception.
		/// </exception>
		private IReportCreator GetReportCreator(string source)
		{
			string deviceName = ValueFinder.GetValue(source, "instrname");

			// A missing or blank instrument name throws, and the whole source is appended to
			// IncorrectMessage in the message.
			if (deviceName == null || deviceName.Trim().Length == 0)
			{
				throw new Exception(Originator.LangHandAss.IncorrectMessage + source);
			}

			IReportCreator reportCreator = DeviceReportCreatorFactory.DeviceReportCreator(deviceName, DeviceInline);
			if (reportCreator != null)
			{
				// The creator gets the text mode that the language handler is currently set to, so
				// it must be initialised before this runs.
				reportCreator.DocTextMode = Originator.LangHandAss.LanguageTranslator.CurrentTextMode;
			}

			return reportCreator;
		}

	    private static class DeviceReportCreatorFactory
	    {
	        public static IReportCreator DeviceReportCreator(string deviceName, bool inline)
	        {
	            // The creator is chosen from the first three characters of the instrument name,
	            // lower-cased with the invariant culture, so "DPA plus 800" gives "dpa". A name
	            // shorter than three characters makes Substring throw.
	            string deviceType = deviceName.ToLower(CultureInfo.InvariantCulture).Substring(0, 3);

	            switch (deviceType)
	            {
	                case "dpa":
	                case "dta":
	                    // "dpa" and "dta" share one creator family; DeviceInline picks the inline
	                    // variant over the standard one. Any other prefix yields null, which
	                    // CreateReports reports as NoProtocolForDevice.
	                    return inline ? (IReportCreator) new DPA75InlineReportCreator() : new DPA75CReportCreator();
	                case "dtl":
	                    return new DTLCReportCreator();
	                default:
	                    return null;
	            }
	        }
	    }
	}
}
