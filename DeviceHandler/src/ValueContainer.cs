using System;

namespace DeviceHandler
{
	/// <summary>
	/// Holds informations about storing results.
	/// </summary>
	public class ValueContainer
	{
		/// <summary>
		/// Holds author for generated PDF document
		/// </summary>
		// ReSharper disable UnusedMember.Global
		public string PDFAuthor { get; set; }
        /// <summary>
        /// Returns PDF Document as byte[]
        /// </summary>
        public byte[] PdfDocument { get; set; }
		/// <summary>
		/// For own file path for the PDF
		/// </summary>
		public string PDFFilePath { get; set; }
		/// <summary>
		/// Indicates the location of the SOLRETIX Logo. Overrides preset values from .ini files or other, non-SOLRETIX hardcoded values.
		/// </summary>
		public String LogoPath { get; set; }
		/// <summary>
		/// Allows overriding the preset logo size. SOLRETIX Logo is already preset.
		/// </summary>
		public double LogoSize { get; set; }
		/// <summary>
		/// For own file for the TXT
		/// </summary>
		public string TxtFilePath { get; set; }

	    /// <summary>
        /// Indicates that the PDF document is created even without a file path.
	    /// </summary>
	    public bool PrintDoc { get; set; }
        // ReSharper restore UnusedMember.Global
    }
}
