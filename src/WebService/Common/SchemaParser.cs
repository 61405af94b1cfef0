using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace IBM.Data.Tools.WebService.Common
{
    /// <summary>
    /// Looks up the global elements and types of a service description's schemas.
    /// </summary>
    public class SchemaParser
    {
        private XmlSchemas schemas;

        public SchemaParser(XmlSchemas schemas)
        {
            this.schemas = schemas;
        }

        /// <summary>
        /// Finds the element (else the type) of this name. The tree is the name with, under it,
        /// the child element names of a complex type, or the "xsd:" type of a simple element.
        /// schemaObject is the sequence or choice of a complex type, else the complex type, and
        /// null for a simple one. Null when the schemas hold neither.
        /// </summary>
        public TreeNode Translate(XmlQualifiedName name, out object schemaObject)
        {
            schemaObject = null;
            XmlSchemaElement element = Find(name, true) as XmlSchemaElement;
            XmlSchemaType type = element == null ? Find(name, false) as XmlSchemaType : element.SchemaType;
            if (element != null && type == null)
                type = Find(element.SchemaTypeName, false) as XmlSchemaType;
            if (element == null && type == null)
                return null;

            TreeNode root = new TreeNode(name.Name);
            XmlSchemaComplexType complex = type as XmlSchemaComplexType;
            if (complex == null)
            {
                XmlSchemaSimpleType simple = type as XmlSchemaSimpleType;
                XmlSchemaSimpleTypeRestriction restriction = simple == null ? null : simple.Content as XmlSchemaSimpleTypeRestriction;
                root.Nodes.Add("xsd:" + (restriction != null ? restriction.BaseTypeName : element != null ? element.SchemaTypeName : name).Name);
                return root;
            }

            XmlSchemaGroupBase group = complex.Particle as XmlSchemaGroupBase;
            schemaObject = group == null || group is XmlSchemaAll ? (object)complex : group;
            if (group != null)
            {
                foreach (XmlSchemaObject item in group.Items)
                {
                    XmlSchemaElement child = item as XmlSchemaElement;
                    if (child != null)
                        root.Nodes.Add(child.Name);
                }
            }
            return root;
        }

        private XmlSchemaObject Find(XmlQualifiedName name, bool element)
        {
            if (schemas == null || name.IsEmpty)
                return null;
            foreach (XmlSchema schema in schemas)
            {
                if ((schema.TargetNamespace ?? "") != name.Namespace)
                    continue;
                foreach (XmlSchemaObject item in schema.Items)
                {
                    XmlSchemaElement e = item as XmlSchemaElement;
                    XmlSchemaType t = item as XmlSchemaType;
                    if (element ? e != null && e.Name == name.Name : t != null && t.Name == name.Name)
                        return item;
                }
            }
            return null;
        }
    }
}
