/*
 * Keeps the base header, appends a short horizontal rule after it, and returns no chart.
 */
using ceTe.DynamicPDF;
using ceTe.DynamicPDF.PageElements;
using ceTe.DynamicPDF.PageElements.Charting;

namespace DeviceHandler.Norm.DTLC
{
    class Default : NormDTLC
    {
        public override void AddHeader(string source, Table2 mainTable)
        {
            base.AddHeader(source, mainTable);
            PDFContentGenerator.AddShortHr(mainTable);
        }

        public override Chart GenerateChart(string source)
        {
            return null;
        }
    }
}
