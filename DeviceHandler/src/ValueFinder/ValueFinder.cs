using System;
using System.Globalization;
using System.Linq;

namespace DeviceHandler.ValueFinder
{
	/// <summary>
	/// Finds some special values of the measurement values.
	/// </summary>
	public class ValueFinder
	{
		/// <summary>
		/// Function to find generalized variables
		/// </summary>
		/// <param name="source">Has to be the source as SCPI-Message</param>
		/// <param name="variable">Name of the variable. (Do not use underscore at start or end)</param>
		/// <returns>Found value or string specific default</returns>
		public static string GetValue(string source, string variable)
		{
            // This quick substring check lets a source that lacks the name skip the line split
            // completely.
            if (!source.ToLower(CultureInfo.InvariantCulture).Contains(variable.ToLower(CultureInfo.InvariantCulture)))
                return string.Empty;

            var sourceLines = source.Split('\n');

	        // Lines are matched on "name=" without regard to case; because this is a substring
	        // match, "xname=" also passes here and is then rejected by the exact key comparison
	        // below.
	        foreach (var line in from line in sourceLines
	        where line.ToLower(CultureInfo.InvariantCulture).Contains(variable.ToLower(CultureInfo.InvariantCulture) + "=")
	        select line)
	        {
	            // A value that itself contains '=' gets cut at its first '=', since only values[1]
	            // is returned.
	            var values = line.Split('=');

	            // A matched line always holds '=', so this check can never be true here.
	            if (values.Length < 2)
	                return string.Empty;

	            // Lines split on '\n' alone keep any trailing '\r' in the value, and the key has
	            // to equal the variable exactly, with no surrounding spaces.
	            if (values[0].ToLower(CultureInfo.InvariantCulture) == variable.ToLower(CultureInfo.InvariantCulture))
	                return values[1];
	        }
	        return string.Empty;
		}

		#region protected
		protected static string GetValueAtPos(string values, int valuePosition)
		{
			// A string without '/' gives empty for every position, even position 0.
			if (!values.Contains("/"))
				return string.Empty;

			var splitResult = values.Split('/');
			return valuePosition >= splitResult.Length ? string.Empty : splitResult[valuePosition];
		}

		#endregion
		#region DateFunktionen
		/// <summary>
		/// Represents formatstring for DateTime values
		/// </summary>
		public enum DateTimeFormat
		{
			/// <summary>
			/// ddMMyyHHmm
			/// </summary>
			ddMMyyHHmm,
			/// <summary>
			/// yyyyMMddHHmmss
			/// </summary>
			yyyyMMddHHmmss,
			/// <summary>
			/// yyyyMMdd
			/// </summary>
			yyyyMMdd
		}

		/// <summary>
		/// Returns the given DateString. Input-string wiht second as 2 signs and gets used current locale.
		/// </summary>
		/// <param name="strDate">Input string with format ddMMyyHHmmss</param>
		/// <param name="dtf">Desired format for the date (DateTimeInputFormat .NET Framework Format indicator)</param>
		/// <returns>Formated DateString</returns>
		public static string GetDateAsString(string strDate, DateTimeFormat dtf)
		{
			// The seconds are forced to "00". Input shorter than 12 characters throws; the
			// ddMMyyHHmm format reads the first 10 characters only.
			strDate = strDate.Substring(0, 12) + "00";
			if (dtf == DateTimeFormat.ddMMyyHHmm)
			{
				DateTime dt;
				bool parsed = DateTime.TryParseExact(strDate.Substring(0, 10), "ddMMyyHHmm", null,
					System.Globalization.DateTimeStyles.AssumeLocal, out dt);
				// On a parse failure the zero-padded input string is returned as it is instead of
				// a formatted date.
				if (parsed) strDate = dt.ToString("g");
			}
			else if (dtf == DateTimeFormat.yyyyMMddHHmmss)
			{
				DateTime dt;
				bool parsed = DateTime.TryParseExact(strDate, "yyyyMMddHHmmss", null,
					System.Globalization.DateTimeStyles.AssumeLocal, out dt);
				if (parsed) strDate = dt.ToString("g");
			}
			else
			{
				DateTime dt;
				// The yyyyMMdd option still parses all 14 characters, and "d" then keeps only the
				// date part in the current culture.
				bool parsed = DateTime.TryParseExact(strDate, "yyyyMMddHHmmss", null,
					System.Globalization.DateTimeStyles.AssumeLocal, out dt);
				if (parsed) strDate = dt.ToString("d");
			}
			return strDate;
		}
		#endregion
		#region Engineering
		// convert a double to a string in engineering format
		public static string ConvertToEngineering(double d)
		{
			string format = "#.00E+0";
			if (d.Equals(0))
				return d.ToString(format);

			// Example: for 12345 the exponent is 4, and 4 % 3 is 1, so two integer digits give
			// 12.35E+3.
			double exponentValue = Math.Floor(Math.Log10(Math.Abs(d)));

			// C# % keeps the sign of the dividend, so negative exponents give -1 or -2; for 0.05
			// the exponent is -2, which yields 50.00E-3.
			switch ((int) exponentValue%3)
			{
				case -2:
				case 1:
					format = "##.00E+0";
					break;
				case -1:
				case 2:
					format = "###.00E+0";
					break;
			}
			return d.ToString(format);
		}
		#endregion
	}
}
