using System;
using System.Diagnostics;
using System.IO;
using System.Security.Permissions;
using System.Resources;

namespace IBM.Data.Tools.Utilities.Common
{
	/// <summary>
	/// A trace listener that writes time-stamped trace lines to the file (or other character
	/// based output stream).
	/// </summary>
	internal class LocalizedTextWriterTraceListener : TextWriterTraceListener
	{
		/// <summary>
		/// Constructn a new instance with an undefined stream
		/// </summary>
		public LocalizedTextWriterTraceListener()
			: base ()
		{
		}

		/// <summary>
		/// Constructn a new instance on the specifed stream
		/// </summary>
		public LocalizedTextWriterTraceListener(Stream outputStream)
			: base(outputStream)
		{
		}

		/// <summary>
		/// Constructn a new instance on the specifed file
		/// </summary>
		public LocalizedTextWriterTraceListener(string filename)
			: base(filename)
		{
		}

		/// <summary>
		/// Constructn a new instance on the specifed writer
		/// </summary>
		public LocalizedTextWriterTraceListener(TextWriter outputWriter)
			: base(outputWriter)
		{
		}
		
		/// <summary>
		/// Constructn a new instance on the specifed stream and with the specified name
		/// </summary>
		public LocalizedTextWriterTraceListener(Stream outputStream, string name)
			: base(outputStream, name)
		{
		}

		/// <summary>
		/// Constructn a new instance on the specifed file and with the specified name
		/// </summary>
		public LocalizedTextWriterTraceListener(string filename, string name)
			: base(filename, name)
		{
		}

		/// <summary>
		/// Constructn a new instance on the specifed writer and with the specified name
		/// </summary>
		public LocalizedTextWriterTraceListener(TextWriter outputWriter, string name)
			: base(outputWriter, name)
		{
		}

		/// <summary>
		/// Write the trace string prefixed with the current time
		/// </summary>
		/// <param name="strTraceString">text to write</param>
		public override void WriteLine(string strTraceString)
		{
			// DateTime.Now.ToString() gives local time in the current culture's format, so the
			// stamp layout varies by locale. This is three separate writes, so text from other
			// threads can fall between them unless calls are serialized. Only this WriteLine
			// overload adds the stamp, and plain Write calls are not stamped.
			base.Write(DateTime.Now.ToString());
			base.Write(" ");
			base.WriteLine(strTraceString);
		}
	}
}
