/*
 * Maps an XML schema type name to a DB2 column type for a web service parameter with one switch on
 * the local name.
 */
namespace IBM.Data.Tools.WebService.Common
{
    public partial class IBMWebServiceConsumer
    {
        /// <summary>
        /// The DB2 data type for an XML schema type such as "xsd:int"; a type that is not a
        /// built-in one (a complex type) is passed as XML.
        /// </summary>
        internal string GetParamDB2Types(string xsdType)
        {
            // The prefix is dropped whatever it is: "xsd:int" gives "int", a name with no colon is
            // used whole because IndexOf gives -1, and null becomes "" and falls to XML.
            switch (xsdType == null ? "" : xsdType.Substring(xsdType.IndexOf(':') + 1))
            {
                case "string": case "normalizedString": case "token": case "anyURI": case "QName":
                case "Name": case "NCName": case "language": case "duration":
                    return "VARCHAR(254)";
                case "boolean": case "short": case "byte": case "unsignedByte":
                    return "SMALLINT";
                // Unsigned types move up one signed size so their whole range fits, for example
                // unsignedShort up to 65535 goes to INTEGER rather than SMALLINT.
                case "int": case "unsignedShort":
                    return "INTEGER";
                case "long": case "unsignedInt":
                    return "BIGINT";
                case "integer": case "nonNegativeInteger": case "positiveInteger": case "negativeInteger":
                case "nonPositiveInteger": case "unsignedLong":
                    // Unbounded integer types take 31 digits with no scale.
                    return "DECIMAL(31,0)";
                case "decimal":
                    return "DECIMAL(31,8)";
                case "float":
                    return "REAL";
                case "double":
                    return "DOUBLE";
                case "date":
                    return "DATE";
                case "time":
                    return "TIME";
                case "dateTime":
                    return "TIMESTAMP";
                case "base64Binary": case "hexBinary":
                    return "BLOB(1M)";
                default:
                    return "XML";
            }
        }
    }
}
