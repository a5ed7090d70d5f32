/*
 * Runs the whole program once inside the test process and drives it through reflection, its tray
 * menu and its settings, checking the report files it writes and its log. RunningProgram builds
 * the controller on an STA background thread the first time Controller or Tray is read, after
 * preparing a device folder, environment variables and settings. Every test then shares that one
 * controller, its log file and Settings.Default, so tests reset the settings with UseSettings and
 * rewrite the log when they delete it. ProgramStop, the class fixture, ends the device threads and
 * the tray's message loop after the tests. Work on forms goes through tray.Invoke or BeginInvoke
 * so that it runs on the program's thread.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using ITSLite.ApplicationLayer;
using ITSLite.Properties;
using ITSLite.View;
using Xunit;

namespace ITSLite.Tests
{
    /// <summary>
    /// ITS Lite started once in this process through its own entry point, with one stand-in device
    /// (a folder, see stubs/FTD2XX_NET) that holds two stored records.
    /// </summary>
    public static class RunningProgram
    {
        /// <summary>
        /// Root holds the device folder, system32, and the pdf and txt output folders; Start also
        /// locks on this string, so it must never be reassigned.
        /// </summary>
        public static readonly string Root = Records.NewFolder();
        /// <summary>
        /// Start points ITSLITE_DEVICES at this folder's parent, so DEV1 is the only device folder
        /// there, and WaitForDevice looks for that name in the log.
        /// </summary>
        public static readonly string Device = Path.Combine(Root, "devices", "DEV1");
        /// <summary>
        /// The program's log beside the test binaries; Start deletes it, and tests that delete or
        /// clear it write the earlier lines back for the other tests.
        /// </summary>
        public static readonly string LogFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "log", "ITSLiteLog.txt");
        private static ProPushController controller;

        /// <summary>
        /// Every read calls Start, which returns at once after the first start, so any test may be
        /// the one that launches the program.
        /// </summary>
        public static ProPushController Controller { get { Start(); return controller; } }

        public static TrayView Tray { get { return (TrayView)Field(typeof(ProPushController), "trayView", Controller); } }

        /// <summary>
        /// GetField with NonPublic | Instance finds only fields declared on the given type itself,
        /// so pass the declaring type; a wrong name makes GetField return null and GetValue throw
        /// NullReferenceException.
        /// </summary>
        public static object Field(Type type, string name, object owner)
        {
            return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Starts the program as StartProPush does, keeping hold of the controller it builds.</summary>
        private static void Start()
        {
            // The lock keeps two tests from starting the program twice: a second caller blocks
            // until the first has set controller and then leaves at the null check.
            lock (Root)
            {
                if (controller != null) return;
                // An empty ftd2xx.dll under Root/system32, together with SystemRoot set to Root
                // below, means a lookup of system32 under SystemRoot finds this file.
                Directory.CreateDirectory(Path.Combine(Root, "system32"));
                File.WriteAllText(Path.Combine(Root, "system32", "ftd2xx.dll"), "");
                Directory.CreateDirectory(Path.Combine(Device, "push"));
                // DeviceInfoOfTheConnectedDevice expects SerialNo, FWVersion, CalibDT, Output and
                // InstrName in this order, and InstrName with SerialNo gives the per-device folder
                // "DPA 75C - SN4711".
                File.WriteAllText(Path.Combine(Device, "DevInfo.txt"), "[UpdDevInfo]\nSerialNo=SN4711\nFWVersion=1.2.3\nCalibDT=20240101120000\nOutput=75\nInstrName=DPA 75C\nInline=0\n");
                // The two names listed here are the two stored records written below, which
                // StoredRecordsOfAnAttachedDeviceBecomeReports expects as reports.
                File.WriteAllText(Path.Combine(Device, "MeasList.txt"), "[UpdMeasList]\nMeas00=Stored 1\nMeas01=Stored 2\n");
                File.WriteAllText(Path.Combine(Device, "Stored 1.txt"), Records.Dpa(meas: "Stored 1"));
                File.WriteAllText(Path.Combine(Device, "Stored 2.txt"), Records.Dpa(meas: "Stored 2"));
                // Both variables are set before the constructor runs, so the program sees them
                // from its first step.
                Environment.SetEnvironmentVariable("SystemRoot", Root);
                Environment.SetEnvironmentVariable("ITSLITE_DEVICES", Path.GetDirectoryName(Device));
                // As Program.Main does before it starts the controller.
                Settings.Default.softwareInstallationPath = Path.GetDirectoryName(Application.ExecutablePath);
                // Starts with flat output folders and no printing; the log is removed so that it
                // holds only this run's lines, such as the start line StartShowsTrayAndLogs
                // checks.
                UseSettings(false, false);
                if (File.Exists(LogFile)) File.Delete(LogFile);

                // The instance exists before its constructor is called, so the test thread can
                // watch its fields while the constructor is still running on its own thread;
                // Single requires exactly one non-public instance constructor.
                var instance = (ProPushController)FormatterServices.GetUninitializedObject(typeof(ProPushController));
                var constructor = typeof(ProPushController).GetConstructors(BindingFlags.NonPublic | BindingFlags.Instance).Single();
                var thread = new Thread(() => constructor.Invoke(instance, new object[] { ProPushController.ProgramRunMode.Normal })) { IsBackground = true };
                // Windows Forms needs a single-threaded apartment on the thread that owns its
                // forms.
                thread.SetApartmentState(ApartmentState.STA);
                thread.Start();
                // A non-null usbHandler is taken as the sign that the start has got far enough;
                // controller is set only after this, so Start never hands out a half-built
                // controller.
                WaitFor(() => Field(typeof(ProPushController), "usbHandler", instance) != null, "the start");
                controller = instance;
            }
        }

        /// <summary>
        /// Puts the shared Settings.Default into a known state in memory: outputs to Root/pdf and
        /// Root/txt, both formats saved, no logo, English. With splitPath true,
        /// PushedRecordIsSavedPerDeviceAndPrinted finds the reports in a per-device subfolder such
        /// as txt/DPA 75C - SN4711.
        /// </summary>
        public static void UseSettings(bool splitPath, bool print)
        {
            var settings = Settings.Default;
            settings.pdfPath = Path.Combine(Root, "pdf");
            settings.txtPath = Path.Combine(Root, "txt");
            Directory.CreateDirectory(settings.pdfPath);
            Directory.CreateDirectory(settings.txtPath);
            settings.savePdf = settings.saveTxt = true;
            settings.addLogo = false;
            settings.language = "English";
            settings.SplitPath = splitPath;
            settings.print = print;
            // A CUPS queue of this name (README): Mono knows printers through CUPS only.
            settings.printDefault = "Office";
        }

        /// <summary>
        /// Checks the condition before each deadline check, so a condition that is already true
        /// returns without sleeping; otherwise it polls every 200 ms and fails the test through
        /// Assert once the deadline has passed.
        /// </summary>
        public static void WaitFor(Func<bool> condition, string what, int seconds = 90)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "waited in vain for " + what);
                Thread.Sleep(200);
            }
        }

        public static string Log()
        {
            // FileShare.ReadWrite lets this read while the program keeps the log open for writing;
            // FileMode.Open throws if the log is missing.
            using (var stream = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                return new StreamReader(stream).ReadToEnd();
        }

        /// <summary>Waits for the tray's balloon notice with this text (Mono shows it as a form).</summary>
        public static void WaitForNotice(string text)
        {
            // Application.OpenForms is read on the tray's thread through Invoke; the notice must
            // match the BalloonWindow type name and the exact text within 10 seconds.
            var tray = Tray;
            WaitFor(() => (bool)tray.Invoke(new Func<bool>(() => Application.OpenForms.Cast<Form>()
                .Any(f => f.GetType().Name == "BalloonWindow" && f.Text == text))), "the notice " + text, 10);
        }

        /// <summary>The tray menu's entry reached through these texts, as a user clicks through it.</summary>
        public static ToolStripItem MenuItem(params string[] texts)
        {
            // Walks the menu one level per text: for example, (HandlerLog, ClearLog) picks the log
            // entry and then its submenu entry. Single throws on a missing or doubled text, and a
            // text after a non-menu item finds a null collection and throws.
            ToolStripItemCollection items = Tray.cmsInfo.Items;
            ToolStripItem item = null;
            foreach (string text in texts)
            {
                item = items.Cast<ToolStripItem>().Single(i => i.Text == text);
                items = (item as ToolStripMenuItem)?.DropDownItems;
            }
            return item;
        }

        /// <summary>Closes the message box the program shows and returns its text.</summary>
        public static string AnswerMessageBox()
        {
            Form box = null;
            // Matches the first open form whose type name contains MessageBox, waiting up to 20
            // seconds.
            WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name.Contains("MessageBox"))) != null, "a message box", 20);
            // The message is drawn, not held by a control: read the form's own strings.
            string text = string.Join(" ", box.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                .Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box)));
            // Invoke returns only after the box has closed, so a following AnswerMessageBox cannot
            // match this box again.
            box.Invoke(new Action(box.Close));
            return text;
        }
    }

    /// <summary>Stops the program's device threads after the tests, as Exit does, so the runner can end.</summary>
    public sealed class ProgramStop : IDisposable
    {
        /// <summary>
        /// xUnit disposes the class fixture after the last test of ITSLiteTests; reading Controller
        /// here starts the program if no test has done so.
        /// </summary>
        public void Dispose()
        {
            ((USBHandler)RunningProgram.Field(typeof(ProPushController), "usbHandler", RunningProgram.Controller)).KillAllThreads();
            var tray = RunningProgram.Tray;
            // Closing the tray and calling ExitThread on the tray's own thread ends its message
            // loop, so the background thread can finish.
            tray.Invoke(new Action(() => { tray.Close(); Application.ExitThread(); }));
        }
    }

    public class ITSLiteTests : IClassFixture<ProgramStop>
    {
        /// <summary>
        /// Returns file names only, and an empty array for a folder that does not exist yet, so
        /// WaitFor conditions can poll folders the program has still to create.
        /// </summary>
        private static string[] Files(string folder)
        {
            return Directory.Exists(folder) ? Directory.GetFiles(folder).Select(Path.GetFileName).ToArray() : new string[0];
        }

        private static void WaitForDevice()
        {
            var controller = RunningProgram.Controller;
            // The program writes this line once it has connected to DEV1; tests that use the
            // device wait for it first.
            RunningProgram.WaitFor(() => RunningProgram.Log().Contains("Connected to device with serial: DEV1"), "the device");
        }

        [Fact]
        public void StartShowsTrayAndLogs()
        {
            // The tray's context menu must offer at least seven entries.
            Assert.True(RunningProgram.Tray.cmsInfo.Items.Count >= 7);
            Assert.Contains("ITS Lite started at", RunningProgram.Log());
        }

        [Fact]
        public void StoredRecordsOfAnAttachedDeviceBecomeReports()
        {
            // With flat folders, the records listed in MeasList.txt become reports directly in
            // Root/txt and Root/pdf; once Stored 2.txt is there, both PDFs are expected as well.
            RunningProgram.UseSettings(false, false);
            var controller = RunningProgram.Controller;
            RunningProgram.WaitFor(() => Files(Path.Combine(RunningProgram.Root, "txt")).Contains("Stored 2.txt"), "the stored records");
            Assert.Contains("Stored 1.pdf", Files(Path.Combine(RunningProgram.Root, "pdf")));
            Assert.Contains("Stored 2.pdf", Files(Path.Combine(RunningProgram.Root, "pdf")));
        }

        [Fact]
        public void PushedRecordIsSavedPerDeviceAndPrinted()
        {
            WaitForDevice();
            RunningProgram.UseSettings(true, true);
            string printer = Path.Combine(Path.GetTempPath(), "ITSLite-printer", "Office");
            // The printer's output folder under the temp path is counted before the push, so the
            // check below expects exactly one new file.
            int printed = Files(printer).Length;
            // A file written into the device's push folder is picked up as a pushed record named
            // by its meas key.
            File.WriteAllText(Path.Combine(RunningProgram.Device, "push", "new.txt"), Records.Dpa(meas: "Pushed"));
            string folder = Path.Combine(RunningProgram.Root, "txt", "DPA 75C - SN4711");
            RunningProgram.WaitFor(() => Files(folder).Contains("Pushed.txt"), "the pushed record");
            Assert.Contains("Pushed.pdf", Files(Path.Combine(RunningProgram.Root, "pdf", "DPA 75C - SN4711")));
            RunningProgram.WaitFor(() => Files(printer).Length == printed + 1, "the printout", 10);
            // The last file in name order is taken as the new printout and must be a PDF
            // containing "Measurement log".
            Assert.Contains("Measurement log", Records.PdfText(Directory.GetFiles(printer).OrderBy(x => x).Last()));
            RunningProgram.UseSettings(false, false);
        }

        [Fact]
        public void DeviceInfoOfTheConnectedDevice()
        {
            WaitForDevice();
            var usbHandler = (USBHandler)RunningProgram.Field(typeof(ProPushController), "usbHandler", RunningProgram.Controller);
            var info = usbHandler.GetDeviceInfo().Single();
            // One entry for the one device, with the values written to DevInfo.txt in Start.
            Assert.Equal(new[] { "SN4711", "1.2.3", "20240101120000", "75", "DPA 75C" }, info);

            // A device that doesn't answer gives no info, after a while, and keeps its listener.
            string answer = Path.Combine(RunningProgram.Device, "DevInfo.txt");
            // Without DevInfo.txt the device gives no answer; the call runs as a task so that a
            // hang fails the test after 60 seconds instead of blocking it.
            File.Move(answer, answer + ".off");
            try
            {
                var request = System.Threading.Tasks.Task.Run(() => usbHandler.GetDeviceInfo());
                Assert.True(request.Wait(TimeSpan.FromSeconds(60)), "Device Info waits for ever");
                Assert.Empty(request.Result);
            }
            finally
            {
                // The answer file is restored even if the checks fail, so later tests still see
                // the device; the final check shows that the device answers again afterwards.
                File.Move(answer + ".off", answer);
            }
            Assert.Single(usbHandler.GetDeviceInfo());
        }

        [Fact]
        public void OptionsAreSavedAndBadPathsRefused()
        {
            RunningProgram.UseSettings(false, false);
            var tray = RunningProgram.Tray;
            var controller = RunningProgram.Controller;
            string chosen = Records.NewFolder();
            OptionView view = null;
            // The view is built and shown on the tray's thread, which owns the program's forms.
            tray.Invoke(new Action(() => { view = OptionView.StartOption(controller); view.Show(); }));
            Func<string, TextBox> box = name => (TextBox)RunningProgram.Field(typeof(OptionView), name, view);
            // BeginInvoke is used because BtnOkClick can show modal message boxes; Invoke would
            // wait for them while the test thread needs to close them.
            Action ok = () => tray.BeginInvoke(new Action(() => typeof(OptionView).GetMethod("BtnOkClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view, new object[] { null, EventArgs.Empty })));

            // A folder that does not exist: OK shows a message naming the PDF folder, then asks
            // whether to save changes, and pdfPath stays as UseSettings set it.
            tray.Invoke(new Action(() => box("txtPDFFolder").Text = Path.Combine(chosen, "missing")));
            ok();
            Assert.Contains(controller.LangHandlerAssist.PdfFolderPath, RunningProgram.AnswerMessageBox());
            Assert.Contains(controller.LangHandlerAssist.SaveChangesQuestion, RunningProgram.AnswerMessageBox());
            Assert.Equal(Path.Combine(RunningProgram.Root, "pdf"), Settings.Default.pdfPath);

            tray.Invoke(new Action(() => { view = OptionView.StartOption(controller); view.Show(); box("txtPDFFolder").Text = chosen; }));
            ok();
            // With a valid folder, OK closes and disposes the view, and a fresh Settings instance
            // holds the chosen folder.
            RunningProgram.WaitFor(() => view.IsDisposed, "the options to close", 20);
            Assert.Equal(chosen, new Settings().pdfPath);

            // With PDF and text saving off and no folders or author stored, closing asks nothing.
            Settings.Default.savePdf = Settings.Default.saveTxt = false;
            Settings.Default.pdfPath = Settings.Default.txtPath = Settings.Default.pdfAuthor = "";
            tray.Invoke(new Action(() => { view = OptionView.StartOption(controller); view.Show(); }));
            tray.BeginInvoke(new Action(() => view.Close()));
            // The view must dispose without any message box appearing.
            RunningProgram.WaitFor(() => view.IsDisposed, "the options to close without a question", 20);
            RunningProgram.UseSettings(false, false);
        }

        [Fact]
        public void CrcIsCcittFalse()
        {
            // 0x29B1 is the standard check value of CRC-16/CCITT-FALSE for the ASCII text
            // "123456789".
            Assert.Equal(0x29B1, CRCCalculator.Crc16(System.Text.Encoding.ASCII.GetBytes("123456789")));
            string body = "[ReqDevInfo]\nReqTS=2\n";
            // The CRC covers the message up to and including its last line break, without the
            // closing blank line: "[ReqDevInfo]\nReqTS=2\n" gets "CRC=" plus four uppercase hex
            // digits and a blank line.
            Assert.Equal(body + "CRC=" + CRCCalculator.Crc16(System.Text.Encoding.ASCII.GetBytes(body)).ToString("X4") + "\n\n",
                CRCCalculator.CalculateFullMsg("[ReqDevInfo]\nReqTS=2\n\n"));
        }

        [Fact]
        public void ProtocolListHoldsTheTenSlots()
        {
            var processor = new DeviceProtocolProcessor(RunningProgram.Controller);
            // The list always has ten slots: two named records here, the remaining eight empty
            // strings.
            var list = processor.GetProtocolList("[UpdMeasList]\nMeas00=A\nMeas01=B\n").ToArray();
            Assert.Equal(10, list.Length);
            Assert.Equal(new[] { "A", "B", "" }, list.Take(3));
            // A message without an UpdMeasList section throws exactly System.Exception, since
            // Assert.Throws does not accept subclasses.
            Assert.Throws<Exception>(() => processor.GetProtocolList("[UpdDevInfo]\n"));
        }

        /// <summary>
        /// Runs one record through a new processor with flat folders and English, and returns the
        /// text report, or null when none exists, and whether a PDF exists as "True" or "False".
        /// </summary>
        private static string[] Process(string record, bool inline = false)
        {
            RunningProgram.UseSettings(false, false);
            var processor = new DeviceProtocolProcessor(RunningProgram.Controller) { DeviceInline = inline };
            processor.ProcessDeviceOutput(record, false, "English");
            // The name comes from the meas key after [UpdMeas]; without that section IndexOf gives
            // -1, the substring starts at 0, and the whole record is searched.
            string name = DeviceHandler.ValueFinder.ValueFinder.GetValue(record.Substring(record.IndexOf("[UpdMeas]") + 1), "meas");
            string txt = Path.Combine(RunningProgram.Root, "txt", name + ".txt");
            return new[] { File.Exists(txt) ? File.ReadAllText(txt) : null, File.Exists(Path.Combine(RunningProgram.Root, "pdf", name + ".pdf")).ToString() };
        }

        [Fact]
        public void RecordsThatMakeNoReport()
        {
            // A nonzero stopcause, a missing UpdMeas section and an unknown instrument name each
            // produce neither a text report nor a PDF.
            Assert.Equal(new string[] { null, "False" }, Process(Records.Dpa(meas: "Stopped").Replace("stopcause=0", "stopcause=1")));
            Assert.Equal(new string[] { null, "False" }, Process(Records.Dpa(meas: "No section").Replace("[UpdMeas]", "[Other]")));
            Assert.Equal(new string[] { null, "False" }, Process(Records.Dpa(meas: "Unknown device").Replace("instrname=DPA 75C", "instrname=XYZ 1")));
        }

        [Fact]
        public void ReportCreatorFollowsInstrumentAndInlineFlag()
        {
            // The instrument name chooses the report: the DTLC record gives a dissipation factor
            // bridge report, a DPA record a breakdown tester report, and the inline flag drops the
            // "Standard Specific" part.
            Assert.Contains("Dissipation factor measuring bridge", Process(Records.Dtlc)[0]);
            string plain = Process(Records.Dpa(meas: "Plain"))[0];
            string inline = Process(Records.Dpa(meas: "Inline"), true)[0];
            Assert.Contains("Breakdown tester", plain);
            Assert.Contains("Standard Specific", plain);
            Assert.DoesNotContain("Standard Specific", inline);
        }

        [Fact]
        public void SectionsBeforeTheRecordAreCutOff()
        {
            // The UpdDevInfo section in front of the record is cut off, so its serial number never
            // reaches the report.
            var report = Process("[UpdDevInfo]\nserialno=WRONG\n" + Records.Dpa(meas: "Filtered"));
            Assert.Contains("SN4711", report[0]);
            Assert.DoesNotContain("WRONG", report[0]);
        }

        [Fact]
        public void GermanSavedInTheOptionsTurnsMenuAndReportsGerman()
        {
            RunningProgram.UseSettings(false, false);
            var controller = RunningProgram.Controller;
            var tray = RunningProgram.Tray;
            Settings.Default.language = "Deutsch";
            try
            {
                // RefreshSystemTray rebuilds the menu texts on the tray's thread from the saved
                // language.
                tray.Invoke(new Action(controller.RefreshSystemTray));
                Assert.Equal("Optionen", tray.cmsInfo.Items[0].Text);
                // As the device threads hand a record on: in the saved language.
                new DeviceProtocolProcessor(controller).ProcessDeviceOutput(Records.Dpa(meas: "Deutsch"), false, Settings.Default.language);
                Assert.Contains("Durchschlagprüfgerät", File.ReadAllText(Path.Combine(RunningProgram.Root, "txt", "Deutsch.txt")));
            }
            finally
            {
                // Restores English and the menu even when a check fails, so later tests that match
                // English texts still work.
                RunningProgram.UseSettings(false, false);
                tray.Invoke(new Action(controller.RefreshSystemTray));
            }
            Assert.Equal("Options", tray.cmsInfo.Items[0].Text);
        }

        [Fact]
        public void ServiceModeMenuChoosesTextModeAndRunsTheSampleRecords()
        {
            var controller = RunningProgram.Controller;
            var tray = RunningProgram.Tray;
            var mode = typeof(ProPushController).GetProperty("ProgramMode");
            // As Program.Main starts it for "/service"; in Service mode nothing goes to the printer.
            mode.SetValue(controller, ProPushController.ProgramRunMode.Service);
            RunningProgram.UseSettings(false, true);
            // Each report that goes to the printer leaves one log line.
            string printing = controller.LangHandlerAssist.Printing;
            // Counts the log lines that contain the Printing text.
            Func<int> logged = () => RunningProgram.Log().Split('\n').Count(line => line.Contains(printing));
            try
            {
                // Init rebuilds the tray menu for Service mode, which adds Test run and the text
                // mode entries.
                tray.Invoke(new Action(tray.Init));
                tray.Invoke(new Action(RunningProgram.MenuItem("Test run").PerformClick));
                Assert.Contains("Service test DPA.pdf", Files(Path.Combine(RunningProgram.Root, "pdf")));
                Assert.Contains("Service test DTL.txt", Files(Path.Combine(RunningProgram.Root, "txt")));

                Assert.All(new[] { "Normal", "Standard Text", "Term Code" }, text => Assert.NotNull(RunningProgram.MenuItem(text)));
                tray.Invoke(new Action(RunningProgram.MenuItem("Missing Text").PerformClick));
                Assert.Equal(MultiLanguage.TextMode.MissingText, controller.LangHandlerAssist.LanguageTranslator.CurrentTextMode);
                int before = logged();
                var languages = MultiLanguage.LanguageHandler.GetLanguages().ToArray();
                tray.Invoke(new Action(RunningProgram.MenuItem("Test run").PerformClick));
                // In Missing Text mode a test run produces one report per language, each of which
                // logs one Printing line.
                Assert.Equal(before + languages.Length, logged());
                // Every language's report, and the tray after them, stay in Missing Text mode.
                Assert.Equal(MultiLanguage.TextMode.MissingText, controller.LangHandlerAssist.LanguageTranslator.CurrentTextMode);
                // The options still offer every language.
                Assert.Equal(languages, MultiLanguage.LanguageHandler.GetLanguages());
                // Running every language does not change the saved language.
                Assert.Equal("English", Settings.Default.language);

                var standard = new LanguageHandlerAssistant("English", MultiLanguage.TextMode.StandardText);
                // In Standard Text mode the texts are the standard texts, whatever the language.
                Assert.Equal(new[] { "PDF", "Text" }, new[] { standard.ProtocolsPdf, standard.ProtocolsText });
            }
            finally
            {
                // Normal mode, Normal text mode, the normal menu and the settings are all
                // restored, since the controller and translator are shared with later tests.
                mode.SetValue(controller, ProPushController.ProgramRunMode.Normal);
                controller.LangHandlerAssist.LanguageTranslator.CurrentTextMode = MultiLanguage.TextMode.Normal;
                tray.Invoke(new Action(tray.Init));
                RunningProgram.UseSettings(false, false);
            }
        }

        [Fact]
        public void ClearLogDeletesTheLogAndTheNextLineStartsANewOne()
        {
            WaitForDevice();
            var controller = RunningProgram.Controller;
            string before = RunningProgram.Log();
            var texts = controller.LangHandlerAssist;
            // Clear log deletes the file at once; the notice is checked after that.
            RunningProgram.Tray.Invoke(new Action(RunningProgram.MenuItem(texts.HandlerLog, texts.ClearLog).PerformClick));
            Assert.False(File.Exists(RunningProgram.LogFile));
            RunningProgram.WaitForNotice(texts.ClearedLog);
            controller.LogInfo("First line after clearing");
            string after = RunningProgram.Log();
            // The next logged line starts a new file without the earlier start line.
            Assert.DoesNotContain("ITS Lite started at", after);
            Assert.Contains("First line after clearing", after);
            // The other tests read the program's earlier lines.
            File.WriteAllText(RunningProgram.LogFile, before + after);
        }

        [Fact]
        public void AboutShowsTheProgramVersion()
        {
            var controller = RunningProgram.Controller;
            var tray = RunningProgram.Tray;
            tray.Invoke(new Action(RunningProgram.MenuItem(controller.LangHandlerAssist.About).PerformClick));
            // The open About window is looked up on the tray's thread.
            var about = (InfoView)tray.Invoke(new Func<InfoView>(() => Application.OpenForms.OfType<InfoView>().Single(f => f.Visible)));
            var name = (Label)RunningProgram.Field(typeof(InfoView), "lblSoftwarName", about);
            // The version is the one of the entry assembly.
            Assert.Equal("ITS Lite Version: " + System.Reflection.Assembly.GetEntryAssembly().GetName().Version, name.Text);
            Assert.Equal(controller.LangHandlerAssist.About, about.Text);
            tray.Invoke(new Action(about.Close));
        }

        [Fact]
        public void OpenLogAndProtocolsSayWhatIsMissing()
        {
            WaitForDevice();
            var controller = RunningProgram.Controller;
            var tray = RunningProgram.Tray;
            var texts = controller.LangHandlerAssist;
            string log = RunningProgram.Log();
            File.Delete(RunningProgram.LogFile);
            // With no log file, Open log shows this notice instead of opening a file.
            tray.Invoke(new Action(RunningProgram.MenuItem(texts.HandlerLog, texts.OpenLog).PerformClick));
            RunningProgram.WaitForNotice("No logfile found.");
            // Writes back the saved lines together with any lines logged since the delete.
            File.WriteAllText(RunningProgram.LogFile, log + (File.Exists(RunningProgram.LogFile) ? RunningProgram.Log() : ""));

            string missing = Path.Combine(RunningProgram.Root, "no such folder");
            Settings.Default.pdfPath = missing;
            // BeginInvoke is used because the click shows a modal message box that
            // AnswerMessageBox must close.
            tray.BeginInvoke(new Action(RunningProgram.MenuItem(texts.Protocols, texts.ProtocolsPdf).PerformClick));
            Assert.Contains("Directory " + missing + " does not Exist!", RunningProgram.AnswerMessageBox());
            RunningProgram.UseSettings(false, false);
        }
    }
}
