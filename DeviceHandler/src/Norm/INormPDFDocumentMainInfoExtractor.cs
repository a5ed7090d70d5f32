using System;

using ceTe.DynamicPDF;
using ceTe.DynamicPDF.PageElements;
using DeviceHandler.DynamicPDF;
using ceTe.DynamicPDF.PageElements.Charting;

namespace DeviceHandler.Norm
{
    /// <summary>
    /// This interface defines PDF measurement value generator methods for all norms
    /// </summary>
    public interface INormPDFDocumentMainInfoExtractor
    {
        /// <summary>
        /// Adds the measurement calibration from source to given mainTable
        /// </summary>
        /// <param name="source">gnof string containing measurement informations</param>
        /// <returns>TableInfo object which contains calibration information</returns>
        TableInfo AddMeasurementCalibration(string source);


        /// <summary>
        /// Adds the norm specific header from source to given mainTable
        /// </summary>
        /// <param name="source">gnof string containing measurement informations</param>
        /// <param name="table">destination mainTable</param>
        void AddHeader(string source, Table2 table);

        /// <summary>
        /// adds the test values to the main table instance
        /// </summary>
        /// <param name="source">source containing measured values from device</param>
        /// <param name="mainTable">destination mainTable instance</param>
        /// <returns>TableInfo object which contains TestValue - Information</returns>
        TableInfo GenerateTestValueArea(string source, Table2 mainTable);

        /// <summary>
        /// Generate a chart containing test value informations
        /// </summary>
        /// <param name="source"></param>
        /// <returns>Chart Object containing test value information</returns>
        Chart GenerateChart(string source);

        /// <summary>
        /// Adds various extra informations which are only dependend on the norm
        /// </summary>
        /// <param name="source">source containing measured values from device</param>
        /// <param name="tableInfo">destination table instance</param>
        void AddExtraInfos(string source, TableInfo tableInfo);
        
        /// <summary>
        /// Adds various standard specific informations
        /// </summary>
        /// <param name="source">source containing measured values from device</param>
        /// <param name="tableInfo">destination table instance</param>
        void AddStandardSpecific(string source, TableInfo tableInfo);
    }
}
