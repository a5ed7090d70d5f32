/*
 * Reads numeric values for a DTLC device from a source text through the base class's GetValue and
 * GetValueAtPos. Three getters cover keys of the form MeasSer{n}, measser{n}step{m} and step{m}.
 * Each getter maps its enum to a field index, parses comma or dot decimals, and applies scaling to
 * only a few fields. The highest-value helper compares the step-0 TanD value of each series.
 */
using System;

using System.Globalization;

namespace DeviceHandler.ValueFinder
{
	#region Wert finden

	#region DTLC

	internal class ValueFinderDTLC : ValueFinder
	{
		#region Enum

		/// <summary>
		/// Fields of a MeasSer{n} entry in field order: each member's field index equals its
		/// position, from AverageTanD 0 to AverageTanDeltaFreq2Valid 14.
		/// </summary>
		public enum MeasSerX
		{
			AverageTanD,
			AverageTanDMeasValid,
			AverageEr,
			AverageErMeasValid,
			AveragePosResistance,
			AveragePosResistanceMeasValid,
			AverageNegResistance,
			AverageTotalResistance,
			AverageTotalResistanceMeasValid,
			TargetFreq1,
			AverageTanDeltaFreq1,
			AverageTanDeltaFreq1Valid,
			TargetFreq2,
			AverageTanDeltaFreq2,
			AverageTanDeltaFreq2Valid
		};

		/// <summary>
		/// Fields of a measser{n}step{m} entry in field order; each member's field index equals its
		/// position, from TestValueTanD 0 to TanDeltaTargetFreq2 16.
		/// </summary>
		public enum MeasSerXStepX
		{
			TestValueTanD,
			TestValueEr,
			TestValuePosResistance,
			TestValueNegResistance,
			TestVoltage,
			Temperature,
			Frequenz,
			Mode,
			GotNegResistance,
			ToBeTemprature,
			TempUnit,
			TempCriteria,
			Date,
			TargetFreq1,
			TanDeltaTargetFreq1,
			TargetFreq2,
			TanDeltaTargetFreq2
		};

		/// <summary>
		/// Fields of a step{m} entry; each field index equals the member's position, from Mode 0 to
		/// MeasNegResistance 6.
		/// </summary>
		public enum Step { Mode, Voltage, Temperature, TempUnit, ShortedBetweenRpAndRm, Frequenz, MeasNegResistance };

		#endregion

		/// <summary>
		/// Gibt den Wertw von einer Messung(MeasSer) zurück.
		/// </summary>
		public static double GetMeasSerXValue(MeasSerX valueType, ref string source, string measNr)
		{
			// The key is built by plain concatenation, e.g. measNr "2" reads MeasSer2.
			string value = GetValue(source, "MeasSer" + measNr);

			int pos = 0;
			switch (valueType)
			{
				case MeasSerX.AverageTanD:
					pos = 0;
					break;
				case MeasSerX.AverageTanDMeasValid:
					pos = 1;
					break;
				case MeasSerX.AverageEr:
					pos = 2;
					break;
				case MeasSerX.AverageErMeasValid:
					pos = 3;
					break;
				case MeasSerX.AveragePosResistance:
					pos = 4;
					break;
				case MeasSerX.AveragePosResistanceMeasValid:
					pos = 5;
					break;
				case MeasSerX.AverageNegResistance:
					pos = 6;
					break;
				case MeasSerX.AverageTotalResistance:
					pos = 7;
					break;
				case MeasSerX.AverageTotalResistanceMeasValid:
					pos = 8;
					break;
				case MeasSerX.TargetFreq1:
					pos = 9;
					break;
				case MeasSerX.AverageTanDeltaFreq1:
					pos = 10;
					break;
				case MeasSerX.AverageTanDeltaFreq1Valid:
					pos = 11;
					break;
				case MeasSerX.TargetFreq2:
					pos = 12;
					break;
				case MeasSerX.AverageTanDeltaFreq2:
					pos = 13;
					break;
				case MeasSerX.AverageTanDeltaFreq2Valid:
					pos = 14;
					break;
			}

			var valStr = GetValueAtPos(value, pos);
			var valStr2 = valStr.Replace(",", ".");
			var retVal = double.Parse(valStr2, CultureInfo.InvariantCulture);

			// Only AverageEr (field 2) is rounded, to two decimals; other fields are returned as
			// parsed.
			if (pos == 2) retVal = Math.Round(retVal, 2);
			return retVal;
		}

		/// <summary>
		/// Gibt den Wert von einer Messung(MeasSer) -> Schritt(Step) zurück.
		/// </summary>
		public static double GetMeasSerXStepXValue(MeasSerXStepX valueType, ref string source, string chargeNr, string stepNr)
		{
			// The key is lower-case here, e.g. chargeNr "1" and stepNr "0" read measser1step0;
			// case matching is left to GetValue.
			string value = GetValue(source, "measser" + chargeNr + "step" + stepNr);

			int pos = 0;
			switch (valueType)
			{
				case MeasSerXStepX.TestValueTanD:
					pos = 0;
					break;
				case MeasSerXStepX.TestValueEr:
					pos = 1;
					break;
				case MeasSerXStepX.TestValuePosResistance:
					pos = 2;
					break;
				case MeasSerXStepX.TestValueNegResistance:
					pos = 3;
					break;
				case MeasSerXStepX.TestVoltage:
					pos = 4;
					break;
				case MeasSerXStepX.Temperature:
					pos = 5;
					break;
				case MeasSerXStepX.Frequenz:
					pos = 6;
					break;
				case MeasSerXStepX.Mode:
					pos = 7;
					break;
				case MeasSerXStepX.GotNegResistance:
					pos = 8;
					break;
				case MeasSerXStepX.ToBeTemprature:
					pos = 9;
					break;
				case MeasSerXStepX.TempUnit:
					pos = 10;
					break;
				case MeasSerXStepX.TempCriteria:
					pos = 11;
					break;
				case MeasSerXStepX.Date:
					pos = 12;
					break;
				case MeasSerXStepX.TargetFreq1:
					pos = 13;
					break;
				case MeasSerXStepX.TanDeltaTargetFreq1:
					pos = 14;
					break;
				case MeasSerXStepX.TargetFreq2:
					pos = 15;
					break;
				case MeasSerXStepX.TanDeltaTargetFreq2:
					pos = 16;
					break;

			}

			string valStr = GetValueAtPos(value, pos);

			var valStr2 = valStr.Replace(",", ".");
			var retVal = double.Parse(valStr2, CultureInfo.InvariantCulture);
			// TestValueEr is rounded to two decimals. TestVoltage is multiplied by 1000 and
			// rounded to one decimal, e.g. 1.23456 gives 1234.56 and then 1234.6. Other fields are
			// unchanged.
			if (pos == 1) retVal = Math.Round(retVal, 2);
			else if (pos == 4)
			{
					retVal *= 1000;
					retVal = Math.Round(retVal, 1);
			}
			return retVal;
		}

		public static double GetStepX(Step valueType, ref string source, string step)
		{
			string value = GetValue(source, "step" + step);

			int pos = 0;
			switch (valueType)
			{
				case Step.Mode:
					pos = 0;
					break;
				case Step.Voltage:
					pos = 1;
					break;
				case Step.Temperature:
					pos = 2;
					break;
				case Step.TempUnit:
					pos = 3;
					break;
				case Step.ShortedBetweenRpAndRm:
					pos = 4;
					break;
				case Step.Frequenz:
					pos = 5;
					break;
				case Step.MeasNegResistance:
					pos = 6;
					break;
			}

			string valStr = GetValueAtPos(value, pos);
			var valStr2 = valStr.Replace(",", ".");
			// Every step field is returned as parsed, with no scaling or rounding.
			double retVal = double.Parse(valStr2, CultureInfo.InvariantCulture);

			return retVal;
		}

		public static double GetValueAsDouble(ref string source, string value)
		{
			string res = ValueFinder.GetValue(source, value);
			res = res.Replace(",", ".");
			double ret;
			try
			{
				ret = double.Parse(res, CultureInfo.InvariantCulture);
			}
			catch (Exception ex)
			{
				// Parse failures are rethrown with the requested key appended; a parsed value is
				// returned unscaled.
				throw new Exception(ex.Message + ": " + value);
			}

			return ret;
		}

		public static double GetHighestValueInMeasurement(ref string source)
		{
			var highestValue = 0.0;

			int measSerCount;
			// A series count that does not parse as an integer yields 0; series are numbered from
			// 0.
			if (!int.TryParse(GetValue(source, "MeasSer"), out measSerCount)) return 0;

			for (var i = 0; i < measSerCount; i++)
			{
				// Only step 0's TanD test value of each series is compared, and because the
				// maximum starts at 0, series whose values are all negative report 0.
				var currentValue = GetMeasSerXStepXValue(MeasSerXStepX.TestValueTanD, ref source, i.ToString(), "0");
				if (currentValue > highestValue) highestValue = currentValue;
			}
			return highestValue;
		}
	}
	#endregion

	#endregion
}
