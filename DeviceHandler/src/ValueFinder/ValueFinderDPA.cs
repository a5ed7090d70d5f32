/*
 * Reads numeric values for a DPA device out of a source text, using the base class's GetValue key
 * lookup and GetValueAtPos field selection. Each typed getter maps an enum to a field index and
 * accepts either comma or dot decimals. It then divides some fields by 1000 and rounds them to one
 * decimal. The highest-value helpers read the series count and each series' measurement count,
 * then scan every measurement.
 */
using System;
using System.Linq;
using System.Globalization;

namespace DeviceHandler.ValueFinder
{
	#region Wert finden

	#region DPA

	internal class ValueFinderDPA : ValueFinder
	{
		#region Enum

		public enum MeasSerXValueTypes { Average, NormError, StandardDeviation, AverageStandardDeviation, MeasurementsNumber, Range };
		public enum MeasStepValueXTypes { Fail, Voltage, Time, AfterSeconds, RBMClassification };
		public enum StepX { Voltage, Time };
		public enum FailTypes { No, Up, Down };
		#endregion

		public static double GetMeasSerXValue(MeasSerXValueTypes valueType, ref string source, String measCharge)
		{
			string val = GetValue(source, measCharge);

			// Field index within the measurement-series entry; MeasurementsNumber is field 0 and
			// Average is field 2, so the order differs from the enum.
			int pos = 0;
			switch (valueType)
			{
				case MeasSerXValueTypes.NormError:
					pos = 1;
					break;
				case MeasSerXValueTypes.Average:
					pos = 2;
					break;
				case MeasSerXValueTypes.StandardDeviation:
					pos = 3;
					break;
				case MeasSerXValueTypes.AverageStandardDeviation:
					pos = 4;
					break;
				case MeasSerXValueTypes.MeasurementsNumber:
					pos = 0;
					break;
				case MeasSerXValueTypes.Range:
					pos = 5;
					break;
			}

			var valStr = GetValueAtPos(val, pos);
			if (string.IsNullOrEmpty(valStr))
			{
				// An empty field yields 0 instead of a parse error.
				return 0;
			}

			var valStr2 = valStr.Replace(",", ".");
			var value = double.Parse(valStr2, CultureInfo.InvariantCulture);

			// Count (0) and NormError (1) are returned as parsed, and field 4 is only rounded. The
			// remaining fields are divided by 1000 and rounded to one decimal, e.g. 12340 becomes
			// 12.3.
			if (pos == 0 || pos == 1) return value;
			if (pos != 4)
			{
				value /= 1000;
				value = Math.Round(value, 1);
			}
			else
			{
				value = Math.Round(value, 1);
			}

			return value;
		}

		public static double GetMeasStepXValue(MeasStepValueXTypes valueType, ref string source, String measCharge)
		{
			string val = GetValue(source, measCharge);

			int pos = 0;
			switch (valueType)
			{
				case MeasStepValueXTypes.Fail:
					pos = 0;
					break;
				case MeasStepValueXTypes.Voltage:
					pos = 1;
					break;
				case MeasStepValueXTypes.Time:
					pos = 2;
					break;
				case MeasStepValueXTypes.AfterSeconds:
					pos = 3;
					break;
				case MeasStepValueXTypes.RBMClassification:
					pos = 4;
					break;
			}

			var valStr = GetValueAtPos(val, pos);

			if (string.IsNullOrEmpty(valStr))
			{
				return 0;
			}

			var valStr2 = valStr.Replace(",", ".");
			var value = double.Parse(valStr2, CultureInfo.InvariantCulture);

			// Only Voltage (field 1) is divided by 1000 and rounded to one decimal; the other
			// fields are returned as parsed.
			switch (pos)
			{
				case 0:
				case 2:
				case 3:
				case 4:
					return value;
			}
			value /= 1000;
			value = Math.Round(value, 1);
			return value;
		}

		public static double GetStepXValue(StepX valueType, ref string source, String measCharge)
		{
			string val = GetValue(source, measCharge);

			int pos = 0;
			switch (valueType)
			{
				case StepX.Voltage:
					pos = 0;
					break;
				case StepX.Time:
					pos = 1;
					break;
			}

			var valStr = GetValueAtPos(val, pos);
			if (string.IsNullOrEmpty(valStr))
			{
				return 0;
			}

			var valStr2 = valStr.Replace(",", ".");
			var value = double.Parse(valStr2, CultureInfo.InvariantCulture);

			// Time (field 1) is returned as parsed; Voltage is divided by 1000 and rounded to one
			// decimal.
			if (pos == 1) return value;
			value /= 1000;
			value = Math.Round(value, 1);

			return value;
		}

		/// <summary>
		/// Takes the text before the first slash; a lookup failure or a value without a slash
		/// yields 0.
		/// </summary>
		public static double GetConcreteTestValue(ref string source, string measValue)
		{
			string val;
			try
			{
				val = ValueFinder.GetValue(source, measValue);
			}
			catch
			{
				return 0;
			}
			if (!val.Contains("/"))
				return 0;
			var valueStr = "";
			var pos = 0;
			// Characters up to the first slash form the number; the Contains check above
			// guarantees the loop reaches a slash before the end of the string.
			var ch = val[pos];
			while (ch.ToString() != "/")
			{
				valueStr += ch.ToString();
				pos++;
				ch = val[pos];
			}

			double value = 0;
			if (valueStr != null)
			{
				value = double.Parse(valueStr.Replace(",", "."), CultureInfo.InvariantCulture);
				// The value is truncated toward zero, nudged by 0.00001, then divided by 1000,
				// e.g. "2500,7" gives 2500.00001 / 1000 = 2.50000001.
				value = ((long)value + 0.00001) / 1000;
			}

			return value;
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
				throw new Exception(ex.Message + ": " + value);
			}
			// Scaling depends on the key, matched case-insensitively. allratio is rounded to one
			// decimal, and spacing and frequency are returned unchanged. rateofrise and maxoutvolt
			// are divided by 1000. Any other key is divided by 100, rounded, and divided by 10,
			// e.g. 12345 becomes 123.45, then 123, then 12.3.
			value = value.ToLower(CultureInfo.InvariantCulture);
			if (value == "allratio")
			{
				return Math.Round(ret, 1);
			}
			if (value != "spacing" && value != "frequency")
			{
				if (value == "rateofrise" || value == "maxoutvolt")
				{
					return ret / 1000;
				}
				ret /= 100;
				ret = Math.Round(ret);
				ret /= 10;

				return ret;
			}
			return ret;
		}

		/// <summary>
		/// True when the character right after the first slash is '0'; false without one.
		/// </summary>
		public static bool GetGotTrueMeasurement(ref string source, string measValue)
		{
			string val;
			try
			{
				val = ValueFinder.GetValue(source, measValue);
			}
			catch
			{
				return false;
			}
			var pos = val.IndexOf("/");

			return pos >= 0 && pos + 1 < val.Length && val[pos + 1] == '0';
		}

		public static bool IsRBMClassification(ref string source, string measValue)
		{
			string val;
			try
			{
				val = ValueFinder.GetValue(source, measValue);
			}
			catch
			{
				return false;
			}
			// True when a third slash-separated field exists and is not "0"; e.g. "5/1/2" is true
			// and "5/1" is false.
			var splitted = val.Split('/');
			return splitted.Length >= 3 && splitted[2] != "0";
		}

		public static double GetHighestValueInCharge(ref string source, int measCharge)
		{
			var measChargeText = measCharge.ToString();
			var highestValue = 0.0;

			// The measurement count is read as a double and bounds the loop; each measurement key
			// has the form MeasSer{charge}Value{i}.
			var measValues = GetMeasSerXValue(MeasSerXValueTypes.MeasurementsNumber, ref source, "MeasSer" + measChargeText);

			for (var i = 0.0; i < measValues; i++)
			{
				double currentValue = GetConcreteTestValue(ref source, "MeasSer" + measChargeText + "Value" + i);
				if (highestValue < currentValue) highestValue = currentValue;
			}
			return highestValue;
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
				var currentValue = GetHighestValueInCharge(ref source, i);
				if (currentValue > highestValue) highestValue = currentValue;
			}
			return highestValue;
		}

		public static int[] GetIgnoreIndexes(string source, int serNo)
		{
			var result = ValueFinder.GetValue(source, "MeasSer" + serNo + "IgnoredValues");
			// Null is returned when no ignore list exists; otherwise each comma-separated entry is
			// converted to an int, so a non-numeric entry throws.
			if (string.IsNullOrEmpty(result))
				return null;

			return result.Split(',').Select(val => Convert.ToInt32(val)).ToArray();
		}
	}

	#endregion

	#endregion
}
