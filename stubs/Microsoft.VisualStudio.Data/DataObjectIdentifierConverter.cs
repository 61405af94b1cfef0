// Stands in for the IDE's data-designer API (Microsoft.VisualStudio.Data): conversion, resolution,
// comparison and concept mapping of data object identifiers.
using System;

namespace Microsoft.VisualStudio.Data
{
    [Flags]
    public enum DataObjectIdentifierFormat
    {
        None = 0,
        WithQuotes = 1,
        ForDisplay = 2
    }

    /// <summary>
    /// Lacks the IDE converter's ConvertToIdentifier, so nothing in this base calls SplitIntoParts
    /// or UnformatPart.
    /// </summary>
    public abstract class DataObjectIdentifierConverter
    {
        public string ConvertToString(string typeName, object[] identifier, DataObjectIdentifierFormat format)
        {
            string[] parts = new string[identifier.Length];
            for (int i = 0; i < identifier.Length; i++)
            {
                parts[i] = FormatPart(typeName, identifier[i], (format & DataObjectIdentifierFormat.WithQuotes) != 0);
            }
            return BuildString(typeName, parts, (format & DataObjectIdentifierFormat.ForDisplay) != 0);
        }

        protected abstract string BuildString(string typeName, string[] identifierParts, bool forDisplay);

        protected abstract string FormatPart(string typeName, object identifierPart, bool withQuotes);

        protected abstract string[] SplitIntoParts(string typeName, string identifier);

        protected abstract object UnformatPart(string typeName, string identifierPart);
    }

    public abstract class DataObjectIdentifierResolver
    {
        protected abstract object[] ExpandIdentifier(string typeName, object[] partialIdentifier);

        public abstract object[] ExpandIdentifier(string typeName, object[] partialIdentifier, bool delimited);

        protected abstract object[] ContractIdentifier(string typeName, object[] fullIdentifier);

        // Types without parent objects have nothing to drop: the identifier stays as it is.
        protected object[] QuickContractIdentifier(string typeName, object[] fullIdentifier)
        {
            return fullIdentifier;
        }
    }

    public abstract class DataObjectItemComparer
    {
        public abstract int Compare(string typeName, object[] identifier, int identifierPart, object value);

        public abstract int Compare(string typeName, string propertyName, object value1, object value2);
    }

    public abstract class DataObjectConceptMapper
    {
        public DataConnection Site { get; set; }

        public abstract object MapValuesToConcept(string typeName, string conceptName, object[] values);
    }
}
