namespace ITSLite.ApplicationLayer
{
	using System;

	using log4net;
	using log4net.Config;

	/// <summary>
	/// A log with log4Net to log the errors.
	/// </summary>
	internal class Log
	{
		private readonly ILog _log;

		/// <summary>
		/// Prevents a default instance of the <see cref="Log"/> class from being created.
		/// </summary>
		private Log()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Log"/> class. 
		/// </summary>
		/// <param name="directory">
		/// The directory.
		/// </param>
		public Log(string directory)
		{
			// The log folder is stored as a global log4net property before Configure runs, so the
			// XML configuration can refer to it when the appenders are created. Reversing the two
			// calls would lose the folder.
			log4net.GlobalContext.Properties["logpath"] = directory;
			XmlConfigurator.Configure();

			// All entries go to one logger named after Program, whatever class logs them.
			this._log = LogManager.GetLogger(typeof(Program));
		}
			
		/// <summary>
		/// Logs the info.
		/// </summary>
		/// <param name="msg">
		/// The MSG.
		/// </param>
		public void LogInfo(string msg)
		{
			// Null or empty messages are skipped and write nothing.
			if (String.IsNullOrEmpty(msg))
			{
				return;
			}

			this._log.Info(msg);
		}

		/// <summary>
		/// Writes an error string to log file.
		/// </summary>
		/// <param name="msg">
		/// The error message.
		/// </param>
		/// <param name="e">
		/// The e.
		/// </param>
		public void LogError(string msg, Exception e = null)
		{
			// Unlike the other methods, errors are logged even when msg is null or empty, so the
			// exception is never dropped.
			this._log.Error(msg, e);
		}

		/// <summary>
		/// Writes an fatal to log file.
		/// </summary>
		/// <param name="msg">
		/// The msg.
		/// </param>
		public void LogFatal(string msg)
		{
			if (String.IsNullOrEmpty(msg))
			{
				return;
			}

			this._log.Fatal(msg);
		}

		/// <summary>
		/// Writes an warning to log file.
		/// </summary>
		/// <param name="msg">
		/// The warning message.
		/// </param>
		public void LogWarn(string msg)
		{
			if (String.IsNullOrEmpty(msg))
			{
				return;
			}

			this._log.Warn(msg);
		}

		/// <summary>
		/// Writes a debug String to log file.
		/// </summary>
		/// <param name="msg">
		/// The message.
		/// </param>
		public void LogDebug(string msg)
		{
			if (String.IsNullOrEmpty(msg))
			{
				return;
			}

			this._log.Debug(msg);
		}
	}
}
