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
            for (int i = 0; i < fillings; i++)
            {
                lines.Add(string.Format("MeasSer{0}=3/0/{1}000/1200/2.5/3000", i, 40 + i));
                for (int j = 0; j < 3; j++)
                    lines.Add(string.Format("MeasSer{0}Value{1}={2}000/0", i, j, 38 + i + j));
            }
            return string.Join("\n", lines) + "\n";
        }

        public const string Dtlc = "[UpdMeas]\nmeas=Bridge 1\nmeasdt=20240102030405\nmethod=0\ninstrname=DTL C\n" +
            "fwversion=2.0\nserialno=DT99\nprobenr=P-7\nreadonly=1\nnorm=IEC 60247\ncelltype=1\ncellname=Cell A\n" +
            "cellserialnbr=C1\ncellcalib=20230101\ntemperature=900\ntempunit=0\nstopcause=0\nmeasser=2\n" +
            "MeasSer0Step0=1/50/2000/0.00123/2.2/60/1\nMeasSer1Step0=1/50/2000/0.00130/2.2/60/1\n";

        /// <summary>A path in the Windows form the code joins with "\\", mapped back by MONO_IOMAP.</summary>
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "its-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Windows(string path) { return path.Replace('/', '\\'); }

        public static string PdfText(string file)
        {
            using (var pdf = PdfDocument.Open(file))
                return string.Join("\n", pdf.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))));
        }
    }

    public class DeviceHandlerTests
    {
        public DeviceHandlerTests()
        {
            Assert.True(Originator.InitializeLanguageHandler("English", TextMode.Normal));
            Originator.LangHandAss.LanguageTranslator.CurrentTextMode = TextMode.Normal;
        }

        private static string[] MakeReports(string record, IReportCreator creator)
        {
            string dir = Records.NewFolder();
            var container = new ValueContainer
            {
                PDFFilePath = Records.Windows(dir), TxtFilePath = Records.Windows(dir),
                LogoPath = "solretixBanner.bmp", PDFAuthor = "Lab Tester"
            };
            Originator.CreateNewPdfDocument(record, ref container, creator);
            Originator.CreateNewTextDocument(record, ref container, creator);
            string name = DeviceHandler.ValueFinder.ValueFinder.GetValue(record, "meas");
            string pdf = Path.Combine(dir, name + ".pdf"), txt = Path.Combine(dir, name + ".txt");
            Assert.Equal(new DateTime(2024, 3, 15, 14, 30, 0), File.GetLastWriteTime(txt));
            return new[] { Records.PdfText(pdf), File.ReadAllText(txt), pdf };
        }

        [Fact]
        public void Dpa75CReport()
        {
            var report = MakeReports(Records.Dpa(), new DPA75CReportCreator());
            Assert.Contains("Measurement log", report[0]);
            Assert.Contains("SN4711", report[0]);
            Assert.Contains("Page 1", report[0]);
            Assert.Contains("Nominal Voltage kV", report[0]);
            Assert.Contains("Lab Tester", PdfDocument.Open(report[2]).Information.Author);
            Assert.Contains("DPA 75C", report[1]);
            Assert.Contains("SN4711", report[1]);
        }
    }
}
