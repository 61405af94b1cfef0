/*
 * Compares designer object items by delegating to the base comparer, except in two cases. Tables
 * and views compare equal on every property. Column ordinals given as strings are converted to
 * integers first.
 */
using System;
using Microsoft.VisualStudio.Data.AdoDotNet;

namespace IBM.Data.Tools.Provider.Package.Common
{
	public sealed class DB2ObjectItemComparer: AdoDotNetObjectItemComparer
	{
		public DB2ObjectItemComparer(Microsoft.VisualStudio.Data.DataConnection connection) : base(connection)
		{
		}
		public override int Compare(string typeName, object[] identifier, int identifierPart, object value)
		{
			int retVal = -99;
			retVal = base.Compare(typeName, identifier, identifierPart, value);
			return retVal;
		}
		public override int Compare(string typeName, string propertyName, object value1, object value2)
		{
			int retVal = -99;
			// Returning 0 makes any two values of any property of a table or view compare as
			// equal.
			if (typeName == "Table" || typeName == "View")
			{
				return 0;
			}
			else if(typeName == "TableColumn" && propertyName == "Ordinal")
			{
				// Strings "10" and "9" become 10 and 9, so they sort as numbers rather than as
				// text. A string that is not a whole number makes Convert.ToInt32 throw.
				if (value1.GetType().Name.Equals("String") )
					value1 = System.Convert.ToInt32(value1);

				if (value2.GetType().Name.Equals("String") )
					value2 = System.Convert.ToInt32(value2);
			}
			retVal = base.Compare(typeName, propertyName, value1, value2);
			return retVal;
		}
	}
}
