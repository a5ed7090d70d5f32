/*
 * Builds device records in the text form the devices send, turns them into PDF and text reports
 * through Originator and the three report creators, and reads the results back with PdfPig. Each
 * test starts with English in normal text mode, set by the constructor. MakeReports gives every
 * test its own temporary folder, so the tests share no files. The remaining tests cover record
 * parsing through ValueFinder, per-thread language setup, right-to-left layout, refusal of unknown
 * methods, file naming and the service log.
 */
using System;
using System.IO;
using System.Linq;
using DeviceHandler;
using DeviceHandler.Device;
using MultiLanguage;
using UglyToad.PdfPig;
using Xunit;

namespace ITSLite.Tests
{
    /// <summary>Records as the devices send them, and the way ITS Lite makes reports of them.</summary>
    public static class Records
    {
        /// <summary>
        /// Returns a DPA record with a fixed header and one series block per filling. The defaults
        /// are method "2", two fillings and the measurement name "Oil A", which also becomes the
        /// report file name in MakeReports.
        /// </summary>
        public static string Dpa(string method = "2", int fillings = 2, string meas = "Oil A")
        {
            var lines = new[]
            {
                "[UpdMeas]", "meas=" + meas, "measdt=20240315143000", "method=" + method, "instrname=DPA 75C",
                "fwversion=1.2.3", "serialno=SN4711", "probenr=", "readonly=1", "norm=IEC 60156", "electrodes=0",
                "spacing=2.5", "spacingUnit=0", "frequency=50", "temperature=215", "tempunit=0", "stopcause=0",
                "numoftests=3", "measreshandle=0", "allevaluation=2", "pause1=300", "pause=120", "stirrer=1",
                "stirrer1=1", "step=2000", "allaverage=41000", "alldeviation=1500", "allaverageer=2.5", "allratio=3.1",
                "rateofrise=2000", "maxoutvolt=75000", "permanentstirrer=0", "testinfinite=0", "finalresult=1", "measser=" + fillings,
            }.ToList();
            // Filling i gets a series line with the value (40 + i) thousand and three values of
            // (38 + i + j) thousand. For two fillings this gives MeasSer0=3/0/40000/…,
            // MeasSer1=3/0/41000/…, values 38000, 39000 and 40000 for filling 0, and 39000, 40000
            // and 41000 for filling 1. MissingOrShortValuesInARecordReadAsZero edits exactly these
            // strings.
            for (int i = 0; i < fillings; i++)
            {
                lines.Add(string.Format("MeasSer{0}=3/0/{1}000/1200/2.5/3000", i, 40 + i));
                for (int j = 0; j < 3; j++)
                    lines.Add(string.Format("MeasSer{0}Value{1}={2}000/0", i, j, 38 + i + j));
            }
            // Every line, the last included, ends in "\n", so a test can remove a whole line by
            // replacing it together with its newline.
            return string.Join("\n", lines) + "\n";
        }

        /// <summary>
        /// A DTL C record with two series (measser=2) and one step each, dated the same as the DPA
        /// record.
        /// </summary>
        public const string Dtlc = "[UpdMeas]\nmeas=Bridge 1\nmeasdt=20240315143000\nmethod=1\ninstrname=DTL C\n" +
            "fwversion=2.0\nserialno=DT99\nprobenr=P-7\nreadonly=1\nnorm=IEC 60247\ncelltype=1\ncellname=Cell A\n" +
            "cellserialnbr=C1\ncellcalib=20230101120000\ncellconstant=60\ntemperature=900\ntempunit=0\nstopcause=0\nmeasser=2\nallevaluation=0\nstep0=1/2000/90/0/0/50/0\n" +
            "allaverage=0.00126\nallaveragetd1=0.00126\nallaveragetd2=0.0013\nallaveragetd_frequ1=50\nallaveragetd_frequ2=60\nallaverageer=2.2\n" +
            "MeasSer0=0.00123/1/2.2/1/1e12/1/1e12/1e12/1/50/0.00123/1/60/0.0013/1\n" +
            "MeasSer1=0.00130/1/2.2/1/1e12/1/1e12/1e12/1/50/0.00130/1/60/0.0014/1\n" +
            "measser0step0=0.00123/2.2/1e12/1e12/2000/90/50/0/0/90/0/1/20240315143000/50/0.00123/60/0.0013\n" +
            "measser1step0=0.00130/2.2/1e12/1e12/2000/90/50/0/0/90/0/1/20240315143000/50/0.00130/60/0.0014\n";

        /// <summary>
        /// Each call creates a new uniquely named folder under the temp path, so the reports of
        /// different tests never collide.
        /// </summary>
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "its-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static UglyToad.PdfPig.Content.Word[] PdfWords(string file)
        {
            using (var pdf = PdfDocument.Open(file))
                return pdf.GetPage(1).GetWords().ToArray();
        }

        /// <summary>
        /// Words on a page are joined by spaces and pages are joined by form feeds, so splitting
        /// the result on '\f' gives one string per page.
        /// </summary>
        public static string PdfText(string file)
        {
            using (var pdf = PdfDocument.Open(file))
                return string.Join("\f", pdf.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))));
        }
    }

    public class DeviceHandlerTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so this runs before every test and undoes
        /// any language a previous test left on this thread.
        /// </summary>
        public DeviceHandlerTests()
        {
            Assert.True(Originator.InitializeLanguageHandler("English", TextMode.Normal));
            Originator.LangHandAss.LanguageTranslator.CurrentTextMode = TextMode.Normal;
        }

        /// <summary>
        /// Writes the PDF and the text report of one record into a fresh folder. It returns the
        /// PDF's text, the text file's content and the PDF's path, in that order; the files are
        /// named after the record's "meas" value.
        /// </summary>
        private static string[] MakeReports(string record, IReportCreator creator)
        {
            string dir = Records.NewFolder();
            var container = new ValueContainer
            {
                PDFFilePath = dir, TxtFilePath = dir,
                LogoPath = "solretixBanner.bmp", PDFAuthor = "Lab Tester"
            };
            Originator.CreateNewPdfDocument(record, ref container, creator);
            Originator.CreateNewTextDocument(record, ref container, creator);
            string name = DeviceHandler.ValueFinder.ValueFinder.GetValue(record, "meas");
            string pdf = Path.Combine(dir, name + ".pdf"), txt = Path.Combine(dir, name + ".txt");
            // The text file's modification time must equal the record's measdt, 20240315143000,
            // read as 15 March 2024, 14:30:00.
            Assert.Equal(new DateTime(2024, 3, 15, 14, 30, 0), File.GetLastWriteTime(txt));
            return new[] { Records.PdfText(pdf), File.ReadAllText(txt), pdf };
        }

        /// <summary>
        /// The PDF paths check expects every stroked path to be between 0 and 2 pt wide.
        /// </summary>
        [Fact]
        public void Dpa75CReport()
        {
            var report = MakeReports(Records.Dpa(), new DPA75CReportCreator());
            Assert.Contains("Measurement log", report[0]);
            Assert.Contains("SN4711", report[0]);
            Assert.Contains("Page 1", report[0]);
            Assert.Contains("Nominal Voltage kV", report[0]);
            using (var pdf = PdfDocument.Open(report[2]))
            {
                Assert.Contains("Lab Tester", pdf.Information.Author);
                // The chart's grid lines are thin lines, not bars.
                Assert.All(pdf.GetPages().SelectMany(p => p.ExperimentalAccess.Paths), path => Assert.InRange((double)path.LineWidth, 0, 2));
            }
            Assert.Contains("DPA 75C", report[1]);
            Assert.Contains("SN4711", report[1]);
        }
    
        [Fact]
        public void DpaInlineReport()
        {
            var report = MakeReports(Records.Dpa("7"), new DPA75InlineReportCreator());
            Assert.Contains("Breakdown tester", report[0]);
            Assert.Contains("Filling 2", report[0]);
            Assert.Contains("Filling 2", report[1]);
        }

        [Fact]
        public void DtlcReport()
        {
            var report = MakeReports(Records.Dtlc, new DTLCReportCreator());
            Assert.Contains("Dissipation factor measuring bridge", report[0]);
            Assert.Contains("DT99", report[0]);
            Assert.Contains("Tan Delta [e-3]", report[0]);
            Assert.Contains("Dissipation factor measuring bridge", report[1]);
        }

        /// <summary>
        /// Nine fillings must spread the PDF over exactly three pages, and the last filling must
        /// land on the second page together with its page label.
        /// </summary>
        [Fact]
        public void ReportOverOnePageFlowsOnto()
        {
            var report = MakeReports(Records.Dpa("2", 9), new DPA75CReportCreator());
            var pages = report[0].Split('\f');
            Assert.Equal(3, pages.Length);
            Assert.Contains("Page 2", pages[1]);
            Assert.Contains("Filling 9", pages[1]);
        }

        [Fact]
        public void InlineIec2018ReportNotReadOnlyNamesStirringOnce()
        {
            var report = MakeReports(Records.Dpa("12").Replace("readonly=1", "readonly=0"), new DPA75InlineReportCreator());
            // Splitting on the phrase and skipping the first piece leaves one piece per
            // occurrence, so Assert.Single demands that the phrase appears exactly once.
            Assert.Single(report[0].Split(new[] { "Without Stirrer" }, StringSplitOptions.None).Skip(1));
            Assert.Single(report[1].Split(new[] { "Without Stirrer" }, StringSplitOptions.None).Skip(1));
        }

        [Fact]
        public void MissingOrShortValuesInARecordReadAsZero()
        {
            // Drops filling 0's third value, cuts the "/0" off one value of filling 1, and
            // shortens filling 1's series line to two fields. The reports must still be written
            // with both fillings.
            string record = Records.Dpa().Replace("MeasSer0Value2=40000/0\n", "").Replace("MeasSer1Value1=40000/0", "MeasSer1Value1=40000")
                .Replace("MeasSer1=3/0/41000/1200/2.5/3000", "MeasSer1=3/0");
            var report = MakeReports(record, new DPA75CReportCreator());
            Assert.Contains("Filling 2", report[0]);
            Assert.Contains("Filling 2", report[1]);
            // "150324143000" read as ddMMyyHHmm must give the same short date and time text in the
            // current culture as 15 March 2024, 14:30.
            Assert.Equal(new DateTime(2024, 3, 15, 14, 30, 0).ToString("g"),
                DeviceHandler.ValueFinder.ValueFinder.GetDateAsString("150324143000", DeviceHandler.ValueFinder.ValueFinder.DateTimeFormat.ddMMyyHHmm));
        }

        [Fact]
        public void ReportTextsFollowEachThreadsLanguageAndTextMode()
        {
            // Another thread initialises a language first. The calls below on this thread must
            // still succeed and give this thread's own texts.
            var other = new System.Threading.Thread(() => Originator.InitializeLanguageHandler("Deutsch", TextMode.Normal));
            other.Start();
            other.Join();
            Assert.True(Originator.InitializeLanguageHandler("Deutsch", TextMode.Normal));
            Assert.Equal("Seite", Originator.LangHandAss.Page);
            Assert.True(Originator.InitializeLanguageHandler("Deutsch", TextMode.TermCode));
            // In TermCode mode the page label is returned as its code instead of the translated
            // word.
            Assert.Equal("5200001", Originator.LangHandAss.Page);
            Originator.InitializeLanguageHandler("English", TextMode.Normal);
        }

        [Fact]
        public void RightToLeftReportKeepsCentredColumns()
        {
            // The finally block restores English, so that nothing run later on this thread sees
            // the Arabic setup.
            Originator.InitializeLanguageHandler("العربية", TextMode.Normal);
            try
            {
                var words = Records.PdfWords(MakeReports(Records.Dpa("1"), new DPA75CReportCreator())[2]);
                // Columns from the right: 170.1 pt for the label, then 28.35 pt for the value, centred.
                double valueCentre = words.Single(w => w.Text == "Temperature:").BoundingBox.Right - 170.1 - 28.35 / 2;
                // The value column's centre lies 170.1 pt to the left of the label's right edge,
                // and then another half of 28.35 pt. For a label ending at x = 500 that is 500 −
                // 170.1 − 14.175 = 315.725, and the value's centre must lie within 1 pt of it.
                Assert.InRange(words.Single(w => w.Text == "21").BoundingBox.Centroid.X - valueCentre, -1, 1);
            }
            finally
            {
                Originator.InitializeLanguageHandler("English", TextMode.Normal);
            }
        }

        [Fact]
        public void UnknownMethodIsRefused()
        {
            string record = Records.Dpa("99");
            var container = new ValueContainer { PDFFilePath = "unused", LogoPath = "x" };
            foreach (var creator in new IReportCreator[] { new DPA75CReportCreator(), new DPA75InlineReportCreator(), new DTLCReportCreator() })
            {
                // Assert.Throws matches the exact exception type, so each creator must throw a
                // plain Exception, not a subclass of it, and the message must be the language's
                // UnknownMethod text. This must hold for both the PDF and the text report.
                Assert.Equal(Originator.LangHandAss.UnknownMethod, Assert.Throws<Exception>(() => creator.CreatePDFDocument(record, container)).Message);
                Assert.Equal(Originator.LangHandAss.UnknownMethod, Assert.Throws<Exception>(() => creator.CreateTextDocument(ref record)).Message);
            }
        }

        [Fact]
        public void GetValueMatchesWholeKeysOfAnyCase()
        {
            // "xmeas" must not match "meas", the key match ignores case in both directions, and a
            // key that is absent gives an empty string.
            string record = "[UpdMeas]\nxmeas=wrong\nMEAS=Oil\nmeasdt=2024";
            Assert.Equal("Oil", DeviceHandler.ValueFinder.ValueFinder.GetValue(record, "meas"));
            Assert.Equal("2024", DeviceHandler.ValueFinder.ValueFinder.GetValue(record, "MeasDT"));
            Assert.Equal(string.Empty, DeviceHandler.ValueFinder.ValueFinder.GetValue(record, "norm"));
        }

        [Fact]
        public void FileNamesTurnSlashesIntoDashes()
        {
            string dir = Records.NewFolder();
            var container = new ValueContainer { PDFFilePath = dir, TxtFilePath = dir, LogoPath = "x" };
            // The C# literal is A\B/C, so a backslash and a slash in the name must each turn into
            // a dash, giving A-B-C.pdf.
            Originator.CreateNewPdfDocument(Records.Dpa(meas: "A\\B/C"), ref container, new DPA75CReportCreator());
            Originator.CreateNewTextDocument(Records.Dpa(meas: "A/B"), ref container, new DPA75CReportCreator());
            Assert.True(File.Exists(Path.Combine(dir, "A-B-C.pdf")));
            Assert.True(File.Exists(Path.Combine(dir, "A-B.txt")));
        }

        [Fact]
        public void ServiceLoggerAppendsLines()
        {
            string dir = Records.NewFolder();
            // With no "log" sub-folder the logger throws CanNotWriteFileException. Once that
            // folder exists, each call appends its text to log/ServiceLog.txt.
            Assert.Throws<DeviceHandler.DeviceHandlerException.CanNotWriteFileException>(() => ServiceLogger.LogString(dir, "first"));
            Directory.CreateDirectory(Path.Combine(dir, "log"));
            ServiceLogger.LogString(dir, "first");
            ServiceLogger.LogString(dir, "second");
            // Each logged string is followed by "\r\n", and the second call adds to the file
            // instead of replacing it.
            Assert.Equal("first\r\nsecond\r\n", File.ReadAllText(Path.Combine(dir, "log", "ServiceLog.txt")));
        }
    }
}
