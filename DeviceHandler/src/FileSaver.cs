/*
 * Writes report output to disk: a PDF drawn from a document, or plain text to a given path. For
 * the PDF, the file name comes from the "meas" value and the modification time from the "measdt"
 * value, both found in the source string. Both writers return without writing in Debug text mode.
 * After writing, both set the file's last-write time to the measurement or given date. Small
 * helpers delete a file or create a missing folder.
 */
using System;
using ceTe.DynamicPDF;
using MultiLanguage;
using System.IO;
using DeviceHandler.DeviceHandlerException;

namespace DeviceHandler
{
    internal static class FileSaver
    {
        public static void SavePDf(string source, Document doc, string savePdfAt, TextMode textMode)
        {
            if (textMode == TextMode.Debug)
                return;  

            string savedFileName = ValueFinder.ValueFinder.GetValue(source, "meas");
            string directoryAndFile;

            // The target folder is created first so that Draw has somewhere to write.
            if (!Directory.Exists(savePdfAt))
            {

                DirectoryInfo destinationDirectory = new DirectoryInfo(savePdfAt);
                destinationDirectory.Create();

            }

            // A backslash or slash in the measurement name would act as a folder separator, so it
            // becomes "-".
            savedFileName = savedFileName.Replace("\\", "-").Replace("/", "-");

            // For example, savePdfAt "C:\out" with meas "A/1" gives "C:\out\A-1.pdf".
            directoryAndFile = savePdfAt + "\\"  + savedFileName + ".pdf";
      
            // A value not matching the 14-digit pattern throws here, before any PDF is drawn.
            DateTime modDate = DateTime.ParseExact(ValueFinder.ValueFinder.GetValue(source, "measdt"), "yyyyMMddHHmmss", null);

            doc.Draw(directoryAndFile);
            FileSaver.SetFileModificationDateTo(directoryAndFile, modDate);
        }

        public static void DeleteFile( string fullFileName)
        {
            if (File.Exists(fullFileName) ==true)
                 File.Delete (fullFileName);
        }

        public static void SaveTxt(string filePath, string newContend, TextMode textMode, DateTime modificationDate)
        {
            if (textMode == TextMode.Debug)
                return;
            try
            {
                
                // This constructor overwrites any existing file at the path.
                using (StreamWriter txt = new StreamWriter(filePath))
                {
                    txt.Write(newContend);
                    txt.Flush();
                    txt.Close();
                }
                FileSaver.SetFileModificationDateTo(filePath, modificationDate);
            }
            catch
            {
                throw new CanNotWriteFileException();
            }

        }

        private static void SetFileModificationDateTo(string fileName, DateTime modDate)
        {
            // A missing file is skipped without error.
            if (File.Exists(fileName))
                 File.SetLastWriteTime(fileName, modDate);
        }

        public static void CreateDirectory( string directoryName)
        {
            if(! Directory.Exists(directoryName))
                  {

                DirectoryInfo destinationDirectory = new DirectoryInfo(directoryName);
                destinationDirectory.Create();

                  }
        }
    }
}
