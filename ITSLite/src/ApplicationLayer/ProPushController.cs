/*
 * Runs a single-instance tray application and is the hub that its views and the USB handler call
 * back into. StartProPush builds an instance whose constructor prepares WinForms, loads the
 * language texts, checks a named system mutex, then creates the tray view, USB handler and message
 * filter and blocks in the message loop. Public methods print PDF reports, show tray notices, open
 * forms, files and folders, and write to one shared log. LangHandlerAssist is rebuilt on language
 * refresh and during the missing-text test, and most notice and log texts are read from it.
 * StopApplication tears down the tray, the USB threads and then the whole process.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Xpf.PdfViewer;
using DeviceHandler;
using ITSLite.Properties;
using ITSLite.View;
using LanguageHandler = MultiLanguage.LanguageHandler;

namespace ITSLite.ApplicationLayer
{
    public class ProPushController
    {
        #region Singleton startup

        /// <summary>
        /// Print checks this mode and sends a PDF to a printer only in Normal; Service still builds
        /// and logs the report message.
        /// </summary>
        public enum ProgramRunMode
        {
            Normal = 0,
            Service = 1
        }

        /// <summary>
        /// SoftwareInstallationPath is static, so it is set before any instance exists and this
        /// instance initializer sees its value although it is declared below.
        /// </summary>
        private readonly Log log = new Log(SoftwareInstallationPath);


        private USBHandler usbHandler;
        private TrayView trayView;

        /// <summary>
        /// Kept in a field so the named mutex stays referenced, and so held, for as long as this
        /// controller lives.
        /// </summary>
        private Mutex itsLiteMutex;
        private static readonly string SoftwareInstallationPath = Settings.Default.softwareInstallationPath;

        /// <summary>
        /// On a successful start the constructor does not return until the message loop ends,
        /// because StartApplication ends in Application.Run.
        /// </summary>
        private ProPushController(ProgramRunMode programMode)
        {
            ProgramMode = programMode;
            InitTray();
        }

        public ProgramRunMode ProgramMode { get; private set; }

        public LanguageHandlerAssistant LangHandlerAssist { get; private set; }

        public static void StartProPush(ProgramRunMode programMode)
        {
            // The new instance is not stored here; it stays reachable through the tray view, USB
            // handler and message filter it hands itself to.
            new ProPushController(programMode);
        }

        #endregion

        #region Startup Sequence

        private void InitTray()
        {
            try
            {
                // Order matters: visual styles must be set before any window exists, and the
                // language texts must be loaded before the mutex check, whose message box reads
                // them.
                InitializeApplicationObject();
                InitializeLanguageTranslator();

                // A second instance returns here without starting the message loop, so the
                // constructor and StartProPush simply return.
                if(ProgrammAlreadyRunning())
                    return;

                LogStart();
                StartApplication();
            }
            catch(Exception exc)
            {
                // Only the exception message is logged, without the stack trace, and the tray is
                // not started.
                LogFatal(exc.Message);
            }
        }

        private static void InitializeApplicationObject()
        {
            Application.EnableVisualStyles();
            // This must be called before the first window is created in the process, otherwise
            // WinForms throws InvalidOperationException.
            Application.SetCompatibleTextRenderingDefault(false);
        }

        private bool ProgrammAlreadyRunning()
        {
            bool isNew;
            // The named mutex is visible to other processes, and isNew is false when another
            // process already created it; ownership is not requested, so only its existence
            // counts.
            itsLiteMutex = new Mutex(false, "ITS Lite", out isNew);
            if(!isNew)
            {
                MessageBox.Show(LangHandlerAssist.ProgramAlreadyRunning, LangHandlerAssist.ProgramName, MessageBoxButtons.OK);
            }
            GC.KeepAlive(itsLiteMutex);

            // Returns true for a duplicate instance, which stops the startup in InitTray.
            return !isNew;
        }

        private void LogStart()
        {
            DateTime date = DateTime.Now;
            // Appending the DateTime uses its current-culture ToString format.
            log.LogInfo(LangHandlerAssist.ITSLiteStart + date);
        }

        private void StartApplication()
        {
            // The tray view is created first so notices from the USB handler have somewhere to
            // appear; the filter is registered before Application.Run so that the loop routes
            // window messages through it.
            trayView = new TrayView(this, LangHandlerAssist);

            usbHandler = new USBHandler(this, log);
            var msgFilter = new WinMsgFilter(this);

            usbHandler.DeviceFinderStarter();
            Application.AddMessageFilter(msgFilter);
            
            // Application.Run with no form keeps the loop alive until Application.Exit is called,
            // as StopApplication does.
            Application.Run();
        }


        private void InitializeLanguageTranslator()
        {
            try
            {
                LangHandlerAssist = new LanguageHandlerAssistant(Settings.Default.language, MultiLanguage.TextMode.Normal);
            }
            catch(Exception e)
            {
                // If the constructor throws, LangHandlerAssist is still null on first start, so
                // the error is logged without the prefix that it holds.
                LogError(LangHandlerAssist?.ProblemWithLangFile + e, e);
            }
        }

        #endregion

        #region Report Handling

        public void PrintCreatedPdfReport(ValueContainer container, bool informUser)
        {
            byte[] pdf = container.PdfDocument;

            // Nothing is printed when there is no PDF or printing is turned off in settings; the
            // notice and the log line still tell what was saved. In Service mode, Print also skips
            // the actual printing, but the notice and the log entry still go out.
            // The message is built before printing, so the notice and the log line describe what
            // was attempted, whether or not the print thread catches an error.
            string msg = PrepareInfoMessage(container, pdf);

            if (pdf != null)
                Print(pdf);
            DisplayInfoMessage(informUser, msg);
            LogInfo(msg);
        }

        private void DisplayInfoMessage(bool informUser, string msg)
        {
            if(informUser)
            {
                // In MissingText mode, tray notices are suppressed. An empty message is replaced
                // with the "new file but no action" text so the user never sees a blank balloon.
                if(LangHandlerAssist.LanguageTranslator.CurrentTextMode != MultiLanguage.TextMode.MissingText)
                {
                    if(msg == null || msg.Trim().Length == 0)
                        msg = LangHandlerAssist.NewFileButNoAction;
                    ShowInfo(msg);
                }
            }
        }

        /// <summary>
        /// Builds the notice text from up to three parts; with printing on, a PDF and both paths it
        /// reads Printing + SavedNewPDF + "a.pdf. " + SavedNewTxt + "a.txt. ", and with no paths
        /// and no PDF it is empty.
        /// </summary>
        private string PrepareInfoMessage(ValueContainer container, byte[] pdf)
        {
            string fileName = string.Empty;
            string txtName = string.Empty;

            // Keeps only the name after the last backslash: "C:\reports\a.pdf" gives "a.pdf"; with
            // no backslash LastIndexOf is -1, the count becomes 0 and the whole string is kept.
            if(container.PDFFilePath != null)
                fileName = container.PDFFilePath.Remove(0, container.PDFFilePath.LastIndexOf(@"\", StringComparison.InvariantCulture) + 1);
            if(container.TxtFilePath != null)
                txtName = container.TxtFilePath.Remove(0, container.TxtFilePath.LastIndexOf(@"\", StringComparison.InvariantCulture) + 1);


            string msg = string.Empty;
            // This checks the print setting but not ProgramMode, so in Service mode the text still
            // starts with the printing notice.
            if(pdf != null && Settings.Default.print)
                msg += LangHandlerAssist.Printing;
            if(container.PDFFilePath != null)
                msg = msg + LangHandlerAssist.SavedNewPDF + fileName + ". ";
            if(container.TxtFilePath != null)
                msg = msg + LangHandlerAssist.SavedNewTxt + txtName + ". ";
            return msg;
        }

        private void Print(byte[] pdf)
        {
            if(ProgramMode == ProgramRunMode.Normal)
            {
                if(Settings.Default.print)
                {
                    // The stream is disposed only after Join, so the print thread has finished
                    // with it; Join also blocks the caller until printing ends or fails.
                    using(var stream = new MemoryStream(pdf))
                    {
                        var thread = new Thread(() => Print(stream));
                        // The viewer is a WPF control, and WPF controls must be created on an STA
                        // thread, hence this dedicated thread.
                        thread.SetApartmentState(ApartmentState.STA);
                        thread.Start();
                        thread.Join();
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the STA thread; errors are caught here because an exception escaping a worker
        /// thread would end the process.
        /// </summary>
        private void Print(Stream stream)
        {
            try
            {
                var pdfViewer = new PdfViewerControl();
                pdfViewer.DocumentSource = stream;

                var printerSettings = new PrinterSettings();
                // The printer comes from the printDefault setting rather than the system default
                // printer.
                printerSettings.PrinterName = Settings.Default.printDefault;

                pdfViewer.Print(printerSettings, false);
            }
            catch(Exception ex)
            {

                // ShowErrorInfo only logs, so this failure is written to the log twice and no tray
                // notice appears.
                LogError(LangHandlerAssist.CanNotPrint, ex);
                ShowErrorInfo(LangHandlerAssist.CanNotPrint, ex);
            }
        }

        #endregion

        #region Termination

        /// <summary>
        /// The finally block makes the process exit even when tearing down the tray or the USB
        /// threads throws.
        /// </summary>
        public void StopApplication()
        {
            try
            {
                ShutDownTrayView();
                LogShutingDownInfo();
                KillAllUsbHandlerThreads();
            }
            finally
            {
                ExitApplication();
            }
        }

        private static void ExitApplication()
        {
            Application.Exit();
            // Environment.Exit ends the process at once, including any threads still running,
            // after Application.Exit has closed the message loop.
            Environment.Exit(0);
        }

        private void KillAllUsbHandlerThreads()
        {
            if(usbHandler == null)
                return;
            usbHandler.KillAllThreads();
        }

        private void LogShutingDownInfo()
        {
            if(log == null)
                return;
            DateTime date = DateTime.Now;
            log.LogInfo(LangHandlerAssist.ITSLiteShutdown + date);
        }

        private void ShutDownTrayView()
        {
            if(trayView == null)
                return;
            // The shutdown notice is shown before the context menu is hidden and the tray view
            // closed and disposed.
            trayView.ShowInfo(LangHandlerAssist.ProgramShutdown);
            trayView.cmsInfo.Visible = false;

            trayView.Close();
            trayView.Dispose();
        }

        #endregion

        #region USB Stuff

        public void RefreshDeviceInfo(DeviceInfoView div, int left, int top)
        {
            // The old view is closed and a new one is built at the same screen position with fresh
            // device data.
            div.Close();
            ReOpenDeviceInfo(left, top);
        }

        public void CheckForNewDevice()
        {
            try
            {
                // If this runs before StartApplication, usbHandler is null and the resulting
                // exception is caught and logged.
                usbHandler.CheckForNewDevice();
            }
            catch(Exception e)
            {
                LogError(e.ToString(), e);
            }
        }

        #endregion

        #region System Tray Management

        /// <summary>
        /// Rebuilds the texts from the current language setting, always in Normal text mode, so a
        /// changed language takes effect in the tray.
        /// </summary>
        public void RefreshSystemTray()
        {
            LangHandlerAssist = new LanguageHandlerAssistant(Settings.Default.language, MultiLanguage.TextMode.Normal);

            if(trayView != null)
                trayView.Init();
        }

        public void ShowInfo(string msg)
        {
            if(trayView != null)
                trayView.ShowInfo(msg);
        }

        public void ShowInfo(string msg, int timeout)
        {
            if(trayView != null)
                trayView.ShowInfo(msg, timeout);
        }

        /// <summary>
        /// Despite the name, this only writes to the log; nothing is shown in the tray.
        /// </summary>
        public void ShowErrorInfo(string msg, Exception e = null)
        {
            LogError(msg, e);
        }

        /// <summary>
        /// Warnings go to both places: a tray warning when the tray exists, and always the log.
        /// </summary>
        public void ShowWarningInfo(string msg)
        {
            if(trayView != null)
                trayView.ShowWarning(msg);
            LogWarn(msg);
        }

        #endregion

        #region Open and Close Applications

        public void OpenOptions()
        {
            try
            {
                OptionView optionView = OptionView.StartOption(this);
                optionView.Show();
            }
            catch(Exception ex)
            {
                LogFatal(ex.Message);
            }
        }

        public void OpenLog()
        {
            // Same log file path that ClearLog deletes; the "No logfile found." notice below is
            // not translated.
            string path = SoftwareInstallationPath + @"\log\ITSLiteLog.txt";

            if(File.Exists(path))
            {
                // Passing a file path opens it in the application associated with its type.
                Process.Start(path);
            }
            else
            {
                ShowInfo("No logfile found.");
            }
        }

        public static void OpenHelp()
        {
            string path = SoftwareInstallationPath + @"\Help\";
            string fileName = GetHelpFileName();

            if(File.Exists(path + fileName))
                Process.Start(path + fileName);
        }

        /// <summary>
        /// Maps the language setting to a help file name, e.g. "Deutsch" gives
        /// "ITS-Lite_de-de.pdf"; an unlisted language leaves the code empty and yields
        /// "ITS-Lite_.pdf", which OpenHelp opens only if it exists.
        /// </summary>
        private static string GetHelpFileName()
        {
            string langCode = string.Empty;

            switch(Settings.Default.language)
            {
                case ("English"):
                    langCode = "en-gb";
                    break;
                case ("Deutsch"):
                    langCode = "de-de";
                    break;
                case ("Français"):
                    langCode = "fr-fr";
                    break;
                case ("Italiano"):
                    langCode = "it-it";
                    break;
                case ("Español"):
                    langCode = "es-es";
                    break;
                case ("Nederlands"):
                    langCode = "nl-nl";
                    break;
                case ("Português (Brasil)"):
                    langCode = "pt-br";
                    break;
                case ("Čeština"):
                    langCode = "cs-cz";
                    break;
                case ("Polski"):
                    langCode = "pl-pl";
                    break;
                case ("Русский"):
                    langCode = "ru-ru";
                    break;
                case ("Korean"):
                    langCode = "ko-kr";
                    break;
            }


            return string.Format("ITS-Lite_{0}.pdf", langCode);
        }

        public static void OpenProtocolDirectory(string directoryName)
        {
            if(string.IsNullOrEmpty(directoryName))
                return;

            // An existing directory is opened in the shell; a missing one gets an English error
            // box, while an empty or null name does nothing.
            if(Directory.Exists(directoryName))
                Process.Start(directoryName);
            else
                MessageBox.Show(string.Format("Directory {0} does not Exist!", directoryName), "Open Directory Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

        }

        public void OpenAboutForm()
        {
            InfoView infoView = InfoView.OpenInfoView(this);

            infoView.Show();
        }

        private Form GetInfoViewForm()
        {
            return InfoView.OpenInfoView(this);
        }

        /// <summary>
        /// With the default of 10, up to ten tries and nine pauses of 300 ms are made, about 2.7 s
        /// in all, on the calling thread.
        /// </summary>
        public void OpenDeviceInfo(int attempts = 10)
        {
            try
            {
                List<string[]> deviceInfos = usbHandler.GetDeviceInfo();

                DeviceInfoView info = DeviceInfoView.NewDeviceInfoView(this);
                info.Show();
                info.InsertInfo(deviceInfos);
            }
            catch(Exception ex)
            {
                LogError(ex.ToString(), ex);
                // On any failure, this waits 300 ms and calls itself again, attempts times in all.
                if(attempts <= 1)
                    return;
                Thread.Sleep(300);
                OpenDeviceInfo(attempts - 1);
            }
        }

        /// <summary>
        /// Same retry scheme as OpenDeviceInfo, but the view is placed at the given position and
        /// Show is not called here.
        /// </summary>
        private void ReOpenDeviceInfo(int left, int top, int attempts = 10)
        {
            try
            {
                List<string[]> deviceInfos = usbHandler.GetDeviceInfo();

                DeviceInfoView info = DeviceInfoView.NewDeviceInfoView(this, left, top);
                info.InsertInfo(deviceInfos);
            }
            catch(Exception ex)
            {
                LogError(ex.ToString(), ex);
                if(attempts <= 1)
                    return;
                Thread.Sleep(300);
                ReOpenDeviceInfo(left, top, attempts - 1);
            }
        }

        #endregion

        #region Logging Stuff

        /// <summary>
        /// Deletes the log file and confirms in the tray; if there is no file nothing happens and
        /// no notice is shown.
        /// </summary>
        public void ClearLog()
        {
            string path = SoftwareInstallationPath + @"\log\ITSLiteLog.txt";

            if(File.Exists(path))
            {
                File.Delete(path);
                ShowInfo(LangHandlerAssist.ClearedLog);
            }
        }


        public void LogInfo(string msg)
        {
            log.LogInfo(msg);
        }

        private void LogWarn(string msg)
        {
            log.LogWarn(msg);
        }

        public void LogDebug(string msg)
        {
            log.LogDebug(msg);
        }

        private void LogFatal(string msg)
        {
            log.LogFatal(msg);
        }

        public void LogError(string msg, Exception e)
        {
            log.LogError(msg, e);
        }

        #endregion

        #region TestProtocolTest

        public void ServiceTestStart()
        {
            // Sample protocols are indexed below, so an empty collection makes testProtocols[0]
            // throw in MissingText mode.
            var testProtocols = ServiceTestContentHolder.GetTestProtocols();
            Settings settings = Settings.Default;

            LogDebug(LangHandlerAssist.StartTest);
            ShowInfo(LangHandlerAssist.StartTest);
            switch(LangHandlerAssist.LanguageTranslator.CurrentTextMode)
            {
                case MultiLanguage.TextMode.Normal:
                    // Normal, TermCode and StandardText modes each process every sample protocol in the
                    // configured language, each through a new processor.
                    foreach(string protocol in testProtocols)
                    {
                        var protHandler = new DeviceProtocolProcessor(this);
                        protHandler.ProcessDeviceOutput(protocol, true, settings.language);
                    }
                    break;
                case MultiLanguage.TextMode.TermCode:
                    foreach(string protocol in testProtocols)
                    {
                        var protHandler = new DeviceProtocolProcessor(this);
                        protHandler.ProcessDeviceOutput(protocol, true, settings.language);
                    }
                    break;
                case MultiLanguage.TextMode.StandardText:
                    foreach(string protocol in testProtocols)
                    {
                        var protHandler = new DeviceProtocolProcessor(this);
                        protHandler.ProcessDeviceOutput(protocol, true, settings.language);
                    }

                    new DeviceHandler.LanguageHandlerAssistant(settings.language, MultiLanguage.TextMode.StandardText);
                    new LanguageHandlerAssistant(settings.language, MultiLanguage.TextMode.StandardText);

                    break;
                case MultiLanguage.TextMode.MissingText:
                    // MissingText mode runs the first sample protocol once in each available
                    // language, then cycles both assistants through every language except the
                    // user's and finally rebuilds them in the user's language.
                    List<string> languages = new List<string>(LanguageHandler.GetLanguages());
                    foreach(string language in languages)
                        new DeviceProtocolProcessor(this).ProcessDeviceOutput(testProtocols[0], true, language);

                    string userLanguage = settings.language;
                    if(languages.Contains(userLanguage))
                        languages.Remove(userLanguage);

                    foreach(string language in languages)
                    {
                        // settings.language is changed in memory so that each rebuilt assistant
                        // reads it; the original value is put back after the loop.
                        settings.language = language;
                        // The current text mode is carried into each rebuilt assistant, so
                        // MissingText stays active through the cycle.
                        LangHandlerAssist = new LanguageHandlerAssistant(settings.language, LangHandlerAssist.LanguageTranslator.CurrentTextMode);
                        new DeviceHandler.LanguageHandlerAssistant(settings.language, LangHandlerAssist.LanguageTranslator.CurrentTextMode);
                    }
                    settings.language = userLanguage;
                    LangHandlerAssist = new LanguageHandlerAssistant(settings.language, LangHandlerAssist.LanguageTranslator.CurrentTextMode);
                    new DeviceHandler.LanguageHandlerAssistant(settings.language, LangHandlerAssist.LanguageTranslator.CurrentTextMode);


                    break;
            }

            // The end texts come from the assistant that is current now, which in MissingText mode
            // is the one rebuilt in the user's language.
            LogDebug(LangHandlerAssist.EndTest);
            ShowInfo(LangHandlerAssist.EndTest);
        }

        #endregion
    }
}
