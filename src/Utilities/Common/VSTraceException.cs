/*
 * Adds no members of its own. Its three constructors pass the message and inner exception straight
 * to ExtensionException.
 */
using System;


namespace IBM.Data.Tools.Utilities.Common
{
    public class VSTraceException : IBM.Data.Tools.Extension.Common.ExtensionException
    {
        public VSTraceException() {}
        public VSTraceException(string message, Exception innerException) : base(message, innerException) {}
		public VSTraceException(string message) : base(message) {}
    }
}
