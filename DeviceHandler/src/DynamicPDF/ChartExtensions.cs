/*
 * Exposes a plot area's series collection as a lazily enumerated sequence, so LINQ can query it.
 */
using System.Collections.Generic;

namespace DeviceHandler.DynamicPDF
{
	using ceTe.DynamicPDF.PageElements.Charting;

	internal static class ChartExtensions
	{
		public static IEnumerable<SeriesBase> GetSeries(this PlotArea plotArea)
		{
			for (int i = 0; i < plotArea.Series.Count; i++)
				yield return plotArea.Series[i];
		}

	}

}
