using System;
using System.Security.Permissions;
using System.IO;

namespace DeviceHandler.DeviceHandlerException
{
	/// <summary>
	/// Exception thrown when a file can not be written.
	/// </summary>
	public class CanNotWriteFileException : IOException
	{
        /// <summary>
        /// Name of Exception
        /// </summary>
        public static string Name
        {
            // Returns a constant string rather than the type name, so renaming the class leaves
            // this value unchanged.
            get { return "CanNotWriteFileException"; }
        }

        /// <summary>
        /// Ctor with default Exception Message
        /// </summary>
        public CanNotWriteFileException()
            : base(Originator.LangHandAss.CanNotReadOrWriteFile)
        {
        }
	}
}
