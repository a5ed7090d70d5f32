/*
 * Swaps the norm extractors of DPA75CReportCreator for their _Inline variants and keeps the base
 * class's PDF and text assembly. CreatePDFDocument and CreateTextDocument call these overridden
 * factories, which read "method" from the source and pick an extractor. As a side effect they set
 * printFirstPDFHeader or printFirstTextHeader, which the base methods then pass on, so each
 * factory must run before its flag is read. A null result makes the base methods throw
 * UnknownMethod.
 */
using System;
using ceTe.DynamicPDF;
using DeviceHandler.Norm.DPA75C;
using MultiLanguage;

namespace DeviceHandler.Device
{
    public class DPA75InlineReportCreator : DPA75CReportCreator
    {
        /// <summary>
        /// Unlike the base factory, methods "2", "8", "10" and "12" make the PDF header depend on
        /// the source. It is printed when permanentstirrer is "1" or readonly is "0". For example,
        /// permanentstirrer "0" with readonly "1" gives false.
        /// </summary>
        protected override DeviceHandler.Norm.INormPDFDocumentMainInfoExtractor CreateDPANorm(string source)
        {
            String normMethod = DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "method");
            
            // set default values
            printFirstPDFHeader = true;
            
            // The reset to true above is needed because the field lives on the instance between
            // calls. Without it, a false left by an earlier source would carry over to methods
            // that do not assign the flag.
            switch (normMethod)
            {
                case "0":
                        // The source must contain "MeasSer" but not "MeasSer0". "MeasSer3" alone
                        // gives Withstand_Inline, while a source holding "MeasSer0", or no
                        // "MeasSer" at all, gives Default_Inline.
                        if ((source.Contains("MeasSer")) && (!source.Contains("MeasSer0")))
                            return new Withstand_Inline();
                        else
                            return new Default_Inline();
                case "1":
                        return new SingleMeasurement_Inline();
                case "2":
                case "8":
                        printFirstPDFHeader = DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1" || DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "readonly") == "0";
                        return new IEC60156_1995_Inline();
                // Methods "3" and "4" map to the same extractor.
                case "3":
                        return new ASTMD1816_2004_1mm_Inline();
                case "4":
                        return new ASTMD1816_2004_1mm_Inline();
                case "5":
                        return new ASTMD877_2002e1PA_Inline();
                case "6":
                        return new ASTMD877_2002e1PB_Inline();
                case "7":
                        return new CSSRRVHP_1985_Inline();
                case "9":
                        return new JISC2101_1999_Inline();
                case "10":
                        printFirstPDFHeader = DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1" || DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "readonly") == "0";
                        return new IEC60156_1995_Inline();
                case "11":
                        return new ASTMD1816_97_Inline();
                case "12":
                        printFirstPDFHeader = DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1" || DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "readonly") == "0";
                        return new IEC60156_2018_Inline();
            }
            // Any value not listed returns null, which the base creator turns into an
            // UnknownMethod exception.
            return null;
        }
        
        /// <summary>
        /// This factory gives the conditional header to different methods than the PDF factory
        /// does: "2", "7", "9", "10", "11" and "12" get it. "8" keeps the default true, although it
        /// returns the same extractor as "2".
        /// </summary>
        protected override DeviceHandler.Norm.INormTextDocumentMainInfoExtractor TextDocumentNormCreator(string source)
        {
            String normMethod = DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "method");
            
            // set default values
            printFirstTextHeader = true;
            
            switch (normMethod)
            {
                case "0":
                        if ((source.Contains("MeasSer")) && (!source.Contains("MeasSer0")))
                            return new Withstand_Inline();
                        else
                            return new Default_Inline();
                case "1":
                        return new SingleMeasurement_Inline();
                case "2":
                    printFirstTextHeader = DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1" || DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "readonly") == "0";
                        return new IEC60156_1995_Inline();
                case "3":
                        return new ASTMD1816_2004_1mm_Inline();
                case "4":
                        return new ASTMD1816_2004_1mm_Inline();
                case "5":
                        return new ASTMD877_2002e1PA_Inline();
                case "6":
                        return new ASTMD877_2002e1PB_Inline();
                case "7":
                    printFirstTextHeader = DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1" || DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "readonly") == "0";
                        return new CSSRRVHP_1985_Inline();
                case "8":
                        return new IEC60156_1995_Inline();
                case "9":
                    printFirstTextHeader = DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1" || DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "readonly") == "0";
                        return new JISC2101_1999_Inline();
                case "10":
                    printFirstTextHeader = DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1" || DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "readonly") == "0";
                        return new IEC60156_1995_Inline();
                case "11":
                    printFirstTextHeader = DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1" || DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "readonly") == "0";
                        return new ASTMD1816_97_Inline();
                case "12":
                    printFirstTextHeader = DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "permanentstirrer") == "1" || DeviceHandler.ValueFinder.ValueFinder.GetValue(source, "readonly") == "0";
                        return new IEC60156_2018_Inline();
            }
            // Returning null makes CreateTextDocument throw before the norm detail is appended.
            return null;
        }
    }
}
