using System;
using ceTe.DynamicPDF;
using ceTe.DynamicPDF.PageElements;
using DeviceHandler.Norm;
using DeviceHandler.Norm.DPA75C;
using DeviceHandler.ValueFinder;
using MultiLanguage;
using System.IO;

namespace DeviceHandler.Device
{
    /// <summary>
    /// Manages and creates the PDF or text reports
    /// for the DPA75C measurements
    /// </summary>
    public class DPA75CReportCreator: IReportCreator
    {
        #region properties

        /// <summary>
        /// Passed to FileSaver when saving, for both PDF and text output.
        /// </summary>
        public TextMode DocTextMode { get; set; }

        /// <summary>
        /// Set as a side effect of the norm selectors, so it is only valid after
        /// TextDocumentNormCreator has run for the current source.
        /// </summary>
        protected bool printFirstTextHeader;
        /// <summary>
        /// Set as a side effect of CreateDPANorm and read right after it in CreatePDFDocument; the
        /// order of these calls matters.
        /// </summary>
        protected bool printFirstPDFHeader;
        #endregion

        #region public methods
        /// <summary>
        /// Builds the whole report in memory and renders bytes into returnContainer only when
        /// PrintDoc is set.
        /// </summary>
        public Document CreatePDFDocument(string source, ValueContainer returnContainer)
        {
			Document doc = new Document();
            // set initial Page Zoom to 100%
            doc.InitialPageZoom = PageZoom.FullPage;

            // mm to DPA  2 points per mm - PageSize 595, 842 - A4
            Page page = new Page(PageSize.A4);
            // 70.875 points is 25 mm at 72 points per inch (25 / 25.4 * 72).
            page.Dimensions.SetMargins(70.875f); // 25mm
            // Lowers the bottom margin by 10 points, to about 21.5 mm, to leave room for the
            // footer.
            page.Dimensions.BottomMargin -= 10f;
            doc.Pages.Add(page);

            bool dinLandscape = true;
            
            string logo = returnContainer.LogoPath;
            // Upper-cases with the invariant culture so the match does not depend on the system
            // locale; a null LogoPath throws here.
            logo = logo.ToUpper(System.Globalization.CultureInfo.InvariantCulture);
            if (logo.Contains("SOLRETIX"))
            {
                dinLandscape = false;
            }
            
            PDFContentGenerator.AddHeaderAndFooter(doc, page, dinLandscape, returnContainer.PDFAuthor);

            Table2 mainTable = PDFContentGenerator.CreateMainTable(page);
            PDFContentGenerator.AddLogo(returnContainer.LogoPath, returnContainer.LogoSize, mainTable);

            PDFContentGenerator.AddMainInformation(source, mainTable, Originator.LangHandAss.BreakdownTester);

            INormPDFDocumentMainInfoExtractor normMainInfos = CreateDPANorm(source);
            if (normMainInfos == null)
                throw new Exception(Originator.LangHandAss.UnknownMethod);

            // Reads printFirstPDFHeader, which only holds the right value because CreateDPANorm
            // ran just before.
            PDFContentGenerator.AddDPAMainInformationDetail(source, mainTable, normMainInfos, printFirstPDFHeader);

            PDFContentGenerator.AddTestModeActive(source, mainTable);

            PDFContentGenerator.AddPerformedByWithWidth8(mainTable);

            // add all overflow rows
            while (mainTable != null)
            {
                // Repeats until the table has no overflow rows, adding a new page with the same
                // dimensions for each overflow.
                page.Elements.Add(mainTable);
                mainTable = mainTable.GetOverflowRows();
                if (mainTable != null)
                {
                    page = new Page(page.Dimensions);
                    doc.Pages.Add(page);
                }
            }

            if (returnContainer.PrintDoc)
                returnContainer.PdfDocument = doc.Draw();
           
			return doc;
        }


        /// <summary>
        /// Virtual so subclasses can substitute other norm classes; must keep setting
        /// printFirstPDFHeader on every path.
        /// </summary>
        protected virtual INormPDFDocumentMainInfoExtractor CreateDPANorm(string source)
        {
            String normMethod = ValueFinder.ValueFinder.GetValue(source, "method");
			
            // set default values
            printFirstPDFHeader = true;
			
            switch (normMethod)
            {
                    case "0":
                        if ((source.Contains("MeasSer")) && (!source.Contains("MeasSer0")))
                            return new Withstand();
                        else
                            return new Default();
                    case "1":
                        return new SingleMeasurement();
                    case "2":
                    case "8":
                        printFirstPDFHeader = true;
                        return new IEC60156_1995();
                    case "3":
                        return new ASTMD1816_2004_1mm();
                    case "4":
                        return new ASTMD1816_2004_1mm();
                    case "5":
                        return new ASTMD877_2002e1PA();
                    case "6":
                        return new ASTMD877_2002e1PB();
                    case "7":
                        return new CSSRRVHP_1985();
                    case "9":
                        return new JISC2101_1999();
                    case "10":
                        printFirstPDFHeader = true;
                        return new IEC60156_1995();
                    case "11":
                        return new ASTMD1816_97();
                    case "12":
                        printFirstPDFHeader = true;
                        return new IEC60156_2018();
                }
            // An unknown or missing method returns null, which leads to the UnknownMethod exception.
            return null;
        }

		/// <summary>
		/// Saves a DPA PDF document to disk
		/// </summary>
		/// <remarks>
		/// Name of the file will be generated by the values of the source string (argument "meas")
		/// </remarks>
		/// <param name="source"></param>
		/// <param name="filePath">the path where the document should saved</param>
		/// <param name="document">PDF Document which has to be saved</param>
        public void SavePDFDocumentToFile(string source, string filePath, Document document)
        {
            // A null, empty or whitespace-only path silently skips saving.
            if (filePath != null && filePath.Trim().Length > 0)
            {
                FileSaver.SavePDf(source, document, filePath, DocTextMode);
            }
        }

        /// <summary>
        /// Creates a text document with the measurement informations for given
        /// source which is returned as a single string
        /// </summary>
        /// <param name="source">source from device</param>
        /// <returns>single string containing measurement informations</returns>
        public string CreateTextDocument(ref string source)
        {
            string content = "";
            TxtContentGenerator.AddMainInformation(ref source, ref content, Originator.LangHandAss.BreakdownTester);
            TxtContentGenerator.AddHr(ref content);

            INormTextDocumentMainInfoExtractor normMainInfosGenerator = TextDocumentNormCreator(source);
            if (normMainInfosGenerator == null)
                throw new Exception(Originator.LangHandAss.UnknownMethod);
            
            TxtContentGenerator.AddDPAMainInformationDetail(source, ref content, normMainInfosGenerator, printFirstTextHeader);

            TxtContentGenerator.AddTextTestModeActive(source, ref content);

            TxtContentGenerator.AddPerformedBy(ref content);

            return content;
        }

        /// <summary>
        /// The header flag stays true except for methods "7", "9" and "11", where it depends on
        /// stirrer and read-only state.
        /// </summary>
        protected virtual INormTextDocumentMainInfoExtractor TextDocumentNormCreator(string source)
        {
            String normMethod = ValueFinder.ValueFinder.GetValue(source, "method");

            // set default values
            printFirstTextHeader = true;

            switch (normMethod)
                {
                    case "0":
                        if ((source.Contains("MeasSer")) && (!source.Contains("MeasSer0")))
                            return new Withstand();
                        else
                            return new Default();
                    case "1":
                        return new SingleMeasurement();
                    case "8":
                    case "2":
                        printFirstTextHeader = true;
                        return new IEC60156_1995();
                    case "3":
                        return new ASTMD1816_2004_1mm();
                    case "4":
                        return new ASTMD1816_2004_1mm();
                    case "5":
                        return new ASTMD877_2002e1PA();
                    case "6":
                        return new ASTMD877_2002e1PB();
                    case "7":
                        printFirstTextHeader = DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1" || DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "readonly") == "0";
                        return new CSSRRVHP_1985();
                    case "9":
                        printFirstTextHeader = DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1" || DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "readonly") == "0";
                        return new JISC2101_1999();
                    case "10":
                        printFirstTextHeader = true;
                        return new IEC60156_1995();
                    case "11":
                        printFirstTextHeader = DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1" || DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "readonly") == "0";
                        return new ASTMD1816_97();
                    case "12":
                        printFirstTextHeader = true;
                        return new IEC60156_2018();
                }
            return null;
        }

        /// <summary>
        /// Saves a text document to a text document
        /// </summary>
        /// <remarks>
        /// Name of the file will be generated by the values of the source string (argument "meas")
        /// </remarks>
        /// <param name="source">source from device</param>
        /// <param name="filePath">the path where the document should saved</param>
        /// <param name="content">content of the document which should be saved</param>
        public void SaveTextDocumentToFile(string source,string filePath, string content)
        {
            // Replaces invalid file name characters in the measurement name with '-'; a missing
            // name stays null and becomes an empty string when concatenated.
            String measurement = ToFileName(ValueFinder.ValueFinder.GetValue(source, "meas"));
            string filename = filePath + "\\" + measurement + ".txt";
            
            FileSaver.CreateDirectory(filePath);
            // Throws FormatException unless "measdt" is exactly 14 digits, for example
            // 20190315143000 becomes 15 Mar 2019 14:30:00; an earlier file is then kept.
            DateTime dt = DateTime.ParseExact(ValueFinder.ValueFinder.GetValue(source, "measdt"), "yyyyMMddHHmmss", null);
            // Deletes any earlier file with this name first, so the new report replaces it.
            FileSaver.DeleteFile(filename);
            FileSaver.SaveTxt(filename, content, DocTextMode, dt);
            // Must run after SaveTxt, or the write itself would reset the timestamp.
            SetTextFileModificationDate(source, filename);
        }

        private static string ToFileName(string name)
        {
            if (name == null)
                return name;
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '-');
            return name;
        }

        /// <summary>
        /// Sets the modification date of a text file so that it contains the date of the measurement. This only works for text files as PDfs are 
        /// very difficult to deal with.
        /// </summary>
        /// <param name="source">Source data from device.</param>
        /// <param name="filePath">Path of the file for which the modification times should be set.</param>
        private static void SetTextFileModificationDate(string source, string filePath)
        {
            // Parsed again from source; it throws for a malformed "measdt" just as in the caller.
            DateTime dt = DateTime.ParseExact(ValueFinder.ValueFinder.GetValue(source, "measdt"), "yyyyMMddHHmmss", null);

            // When the file is missing, the timestamp is skipped without an error.
            if (File.Exists(filePath))
            {
                File.SetLastWriteTime(filePath, dt);
            }     
        }

        #endregion
       
    }
}
