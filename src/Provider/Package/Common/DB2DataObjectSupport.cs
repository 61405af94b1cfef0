/*
 * Supplies the provider's data object type definitions as an XML stream. The DefaultTypes metadata
 * is read from the executing assembly on the first call only. The parsed document is kept in the
 * shared ExtensionManagerBase.DefaultTypesXml, so later calls and other users of that field reuse
 * it. Each call writes that one document into a new MemoryStream that the caller can read from the
 * start.
 */
using System;
using System.Xml;
using System.IO;
using Microsoft.VisualStudio.Data;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Extension.Common;

namespace IBM.Data.Tools.Provider.Package.Common
{
    public sealed class DB2DataObjectSupport : DataObjectSupport
    {
        private string _xmlFile;
        private string _directory;
        private VSConnectionSupport _VSConnectionSupport;

        public DB2DataObjectSupport()
        {
        }

        /// <summary>
        /// Passes the XML file name and directory to the base class and keeps them, together with
        /// the connection support, in this instance.
        /// </summary>
        public DB2DataObjectSupport(VSConnectionSupport connSupp, string xmlFile, string dir)
            : base(xmlFile, dir)
        {
            _VSConnectionSupport = connSupp;
            _xmlFile = xmlFile;
            _directory = dir;
        }

        /// <summary>
        /// Gets the data object types.
        /// </summary>
        public override Stream GetDataObjectTypes()
        {
            XmlDocument doc = null;
            Stream dataStream = null;

            try
            {
                // A null shared document means nothing has been loaded yet. In that case the
                // embedded DefaultTypes text is parsed once, and any parse error reaches the catch
                // below.
                if (ExtensionManagerBase.DefaultTypesXml == null)
                {
                    string strData = null;
                    strData = ExtensionUtil.GetMetaDataAsStr(System.Reflection.Assembly.GetExecutingAssembly(), "IBM.Data.Tools.Provider.Common.Extension", "DefaultTypes");
                    doc = new XmlDocument();
                    doc.LoadXml(strData);
                    ExtensionManagerBase.DefaultTypesXml = doc;
                }
                else
                {
                    doc = (ExtensionManagerBase.DefaultTypesXml);
                }
                ExtensionManagerBase.DefaultTypesXml = doc;

                MemoryStream ms = new MemoryStream();
                doc.Save(ms);
                // Save leaves the position at the end of the stream, so without this rewind a
                // reader would get no data.
                ms.Position = 0;
                dataStream = ms;
            }
            catch (Exception loadException)
            {
                throw loadException;
            }
            return dataStream;
        } // method GetDataObjectTypes

    } // class
} // namespace
