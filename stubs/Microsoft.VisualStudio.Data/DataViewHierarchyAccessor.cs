// Stands in for the IDE's data-designer API (Microsoft.VisualStudio.Data): the data view hierarchy
// of a connection (the connection's node in the data explorer) and its accessor.
// The hierarchy is built from the provider's DataViewSupport XML: the ConnectionNode element is the
// node "/Connection"; every element below it with a "nid" attribute is a child node of the nearest
// such ancestor, named by its DisplayName (resource attribute or text), left out when its hideWhen
// is "true". A Selection element (type="T", restrictions="{Schema},..." from the properties of the
// node's ancestors) holds a SelectionNode: when the node's children are first read, the objects of
// type T are enumerated by the handler of the Enumerate action of Type T in the provider's
// DataObjectSupport XML (with its Parameter values), and each row becomes a SelectionNode, with the
// row's columns and the type's Identifier Part / Property itemName columns as its properties.
// The element with a "handler" attribute names the provider's DataViewCommandHandler type, which
// gets the commands sent to the nodes; a node offers only those its element's CommandBindings bind;
// a refresh (standard command 189) reads the children again.
// Nodes are found by path, e.g. "/Connection/Tables/Table" or
// "/Connection/Tables/Table[@Schema = 'S' and @Name= 'T']".
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml;
using Microsoft.VisualStudio.Data.AdoDotNet;
using Microsoft.VisualStudio.OLE.Interop;
using Microsoft.VisualStudio.Shell.Interop;

namespace Microsoft.VisualStudio.Data
{
    public class DataViewHierarchyAccessor : IVsUIHierarchy
    {
        private const int E_NOTIMPL = unchecked((int)0x80004001);
        private const int NilItem = -1;
        private static readonly Guid StandardCommands = new Guid("5EFC7975-14BC-11cf-9B2B-00AA00573819");

        private class Node
        {
            public string Id;
            public string Name;
            public int Parent = NilItem;
            public bool Enumerated;
            public bool Static;
            public readonly Hashtable Properties = new Hashtable();
            public readonly List<XmlElement> Selections = new List<XmlElement>();
        }

        private readonly List<Node> nodes = new List<Node>();
        private readonly DataViewCommandHandler commandHandler;
        private readonly XmlDocument views = new XmlDocument();
        private XmlDocument objectTypes;
        private Assembly providerAssembly;

        public DataViewHierarchyAccessor(DataConnection connection)
        {
            Connection = connection;
            DataViewSupport viewSupport = (DataViewSupport)connection.GetService(typeof(DataViewSupport));
            using (Stream stream = viewSupport.GetDataViews())
            {
                views.Load(stream);
            }
            XmlElement connectionNode = (XmlElement)views.SelectSingleNode("//*[local-name()='ConnectionNode']");
            AddNodes(connectionNode, AddNode("Connection", connectionNode, NilItem));
            XmlElement binding = (XmlElement)views.SelectSingleNode("//*[@handler]");
            if (binding != null)
            {
                Type handlerType = viewSupport.GetType().Assembly.GetType(binding.GetAttribute("handler"), true);
                commandHandler = (DataViewCommandHandler)Activator.CreateInstance(handlerType);
                commandHandler.DataViewHierarchyAccessor = this;
                commandHandler.Site = connection;
            }
        }

        public DataConnection Connection { get; }

        /// <summary>
        /// In the IDE the accessor wraps a separate hierarchy object; in this stub the accessor is
        /// itself the hierarchy, so this returns the accessor.
        /// </summary>
        public IVsUIHierarchy Hierarchy
        {
            get { return this; }
        }

        public string GetNodeName(int itemId)
        {
            return nodes[itemId].Name;
        }

        public string GetNodeId(int itemId)
        {
            return nodes[itemId].Id;
        }

        public object GetObjectProperty(int itemId, string propertyName)
        {
            return nodes[itemId].Properties[propertyName];
        }

        public int CreateObjectNode()
        {
            nodes.Add(new Node());
            return nodes.Count - 1;
        }

        // Places a node made by CreateObjectNode at the path: its last part is the node's id.
        public void SetNodePath(int itemId, string nodePath)
        {
            int last = nodePath.LastIndexOf('/');
            nodes[itemId].Parent = GetItemIdFromNodePath(nodePath.Substring(0, last));
            nodes[itemId].Id = nodes[itemId].Name = nodePath.Substring(last + 1);
        }

        public int GetItemIdFromNodePath(string nodePath)
        {
            int itemId = NilItem;
            foreach (Match step in Regex.Matches(nodePath, @"/([^/\[]+)(\[[^\]]*\])?"))
            {
                Enumerate(itemId);
                itemId = nodes.FindIndex(n => n.Parent == itemId && n.Id == step.Groups[1].Value && Matches(n, step.Groups[2].Value));
                if (itemId == NilItem)
                {
                    break;
                }
            }
            return itemId;
        }

        public object ExecuteCommand(int itemId, OleCommand command)
        {
            if (command.GroupGuid == StandardCommands && command.CommandId == 189)
            {
                nodes.FindAll(n => n.Parent == itemId && !n.Static).ForEach(n => n.Parent = -2);
                nodes[itemId].Enumerated = false;
                return null;
            }
            return commandHandler.ExecuteCommand(itemId, command, OleCommandExecutionOption.DoDefault, null);
        }

        // The IDE offers a node only the commands its type binds (CommandBindings of the node's element); for those
        // it asks the handler for the label and state before it shows the node's context menu.
        public OleCommandStatus GetCommandStatus(int itemId, OleCommand command)
        {
            foreach (XmlElement binding in views.SelectNodes("//*[@nid='" + nodes[itemId].Id + "']/*[local-name()='CommandBindings']/*[@cmdid='" + command.CommandId + "']"))
            {
                if (new Guid(binding.GetAttribute("guid")) == command.GroupGuid)
                {
                    return commandHandler.GetCommandStatus(new[] { itemId }, command, default(OleCommandTextType), new OleCommandStatus());
                }
            }
            return new OleCommandStatus();
        }

        private static bool Matches(Node node, string predicate)
        {
            foreach (Match test in Regex.Matches(predicate, @"@(\w+)\s*=\s*'([^']*)'"))
            {
                if (test.Groups[2].Value != Convert.ToString(node.Properties[test.Groups[1].Value]))
                {
                    return false;
                }
            }
            return true;
        }

        private int AddNode(string id, XmlElement element, int parent)
        {
            XmlElement displayName = (XmlElement)element.SelectSingleNode("*[local-name()='DisplayName' or local-name()='InitialDisplayName']");
            Node node = new Node { Id = id, Parent = parent, Name = id };
            if (displayName != null)
            {
                node.Name = displayName.HasAttribute("resource") ? displayName.GetAttribute("resource") : displayName.InnerText;
            }
            nodes.Add(node);
            return nodes.Count - 1;
        }

        private void AddNodes(XmlElement element, int parent)
        {
            foreach (XmlNode child in element.ChildNodes)
            {
                XmlElement childElement = child as XmlElement;
                if (childElement == null || childElement.GetAttribute("hideWhen") == "true")
                {
                    continue;
                }
                if (childElement.LocalName == "Selection")
                {
                    nodes[parent].Selections.Add(childElement);
                    continue;
                }
                int itemId = parent;
                if (childElement.HasAttribute("nid"))
                {
                    itemId = AddNode(childElement.GetAttribute("nid"), childElement, parent);
                    nodes[itemId].Static = true;
                }
                AddNodes(childElement, itemId);
            }
        }

        private void Enumerate(int parent)
        {
            if (parent == NilItem || nodes[parent].Enumerated)
            {
                return;
            }
            nodes[parent].Enumerated = true;
            if (objectTypes == null && nodes[parent].Selections.Count > 0)
            {
                objectTypes = new XmlDocument();
                DataObjectSupport objectSupport = (DataObjectSupport)Connection.GetService(typeof(DataObjectSupport));
                providerAssembly = objectSupport.GetType().Assembly;
                using (Stream stream = objectSupport.GetDataObjectTypes())
                {
                    objectTypes.Load(stream);
                }
            }
            foreach (XmlElement selection in nodes[parent].Selections)
            {
                string typeName = selection.GetAttribute("type");
                XmlElement type = (XmlElement)objectTypes.SelectSingleNode("//*[local-name()='Type'][@name='" + typeName + "']");
                XmlElement action = (XmlElement)type.SelectSingleNode("*/*[local-name()='Action'][@name='Enumerate']");
                List<object> parameters = new List<object>();
                foreach (XmlElement parameter in action.SelectNodes("*[local-name()='Parameter']"))
                {
                    parameters.Add(parameter.GetAttribute("value"));
                }
                List<object> restrictions = new List<object>();
                foreach (string restriction in selection.GetAttribute("restrictions").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    restrictions.Add(ExpandProperties(restriction.Trim(), parent));
                }
                string handler = action.GetAttribute("handler");
                AdoDotNetObjectEnumerator enumerator = (AdoDotNetObjectEnumerator)Activator.CreateInstance(
                    Type.GetType(handler) ?? providerAssembly.GetType(handler, true));
                enumerator.Connection = Connection;
                DataTable table = ((AdoDotNetDataTableReader)enumerator.EnumerateObjects(typeName, null, restrictions.ToArray(), null, parameters.ToArray())).InnerDataTable;
                XmlElement selectionNode = (XmlElement)selection.SelectSingleNode("*[@nid]");
                foreach (DataRow row in table.Rows)
                {
                    int itemId = AddNode(selectionNode.GetAttribute("nid"), selectionNode, parent);
                    foreach (DataColumn column in table.Columns)
                    {
                        nodes[itemId].Properties[column.ColumnName] = row[column];
                    }
                    foreach (XmlElement property in type.SelectNodes("*/*[@itemName]"))
                    {
                        nodes[itemId].Properties[property.GetAttribute("name")] = row[property.GetAttribute("itemName")];
                    }
                    bool named = selectionNode.SelectSingleNode("*[local-name()='DisplayName']") != null;
                    nodes[itemId].Name = Convert.ToString(ExpandProperties(named ? nodes[itemId].Name : "{Name}", itemId));
                    AddNodes(selectionNode, itemId);
                }
            }
        }

        // "{Name}" in a text stands for the property Name of the node or its nearest ancestor that has it.
        private object ExpandProperties(string text, int itemId)
        {
            Match property = Regex.Match(text, @"^\{(Root\.)?(\w+)\}$");
            if (!property.Success)
            {
                return text;
            }
            for (; itemId != NilItem; itemId = nodes[itemId].Parent)
            {
                if (nodes[itemId].Properties.Contains(property.Groups[2].Value))
                {
                    return nodes[itemId].Properties[property.Groups[2].Value];
                }
            }
            return null;
        }

        private string GetNodePath(int itemId)
        {
            return itemId == NilItem ? "" : GetNodePath(nodes[itemId].Parent) + "/" + nodes[itemId].Id;
        }

        // IVsUIHierarchy: names, paths, tree walking and commands; the rest is not offered.
        public int GetProperty(uint itemid, int propid, out object pvar)
        {
            int itemId = (int)itemid;
            switch (propid)
            {
                case (int)__VSHPROPID.VSHPROPID_Name:
                    pvar = nodes[itemId].Name;
                    return 0;
                case (int)__VSHPROPID.VSHPROPID_Parent:
                    pvar = nodes[itemId].Parent;
                    return 0;
                case (int)__VSHPROPID.VSHPROPID_FirstChild:
                    Enumerate(itemId);
                    pvar = nodes.FindIndex(n => n.Parent == itemId);
                    return 0;
                case (int)__VSHPROPID.VSHPROPID_NextSibling:
                    int parent = nodes[itemId].Parent;
                    pvar = nodes.FindIndex(itemId + 1, n => n.Parent == parent);
                    return 0;
            }
            pvar = null;
            return E_NOTIMPL;
        }

        public int GetCanonicalName(uint itemid, out string pbstrName)
        {
            pbstrName = GetNodePath((int)itemid);
            return 0;
        }

        public int ParseCanonicalName(string pszName, out uint pitemid)
        {
            pitemid = (uint)GetItemIdFromNodePath(pszName);
            return 0;
        }

        /// <summary>
        /// Ignores nCmdexecopt, pvaIn and pvaOut and returns 0 whatever the handler does, so the
        /// options, arguments and results that IVsUIHierarchy carries never reach or leave the
        /// handler.
        /// </summary>
        public int ExecCommand(uint itemid, ref Guid pguidCmdGroup, uint nCmdID, uint nCmdexecopt, IntPtr pvaIn, IntPtr pvaOut)
        {
            ExecuteCommand((int)itemid, new OleCommand(pguidCmdGroup, (int)nCmdID));
            return 0;
        }

        /// <summary>
        /// The IDE asks a hierarchy for command state through this call; here it gives E_NOTIMPL,
        /// and status comes only from GetCommandStatus.
        /// </summary>
        public int QueryStatusCommand(uint itemid, ref Guid pguidCmdGroup, uint cCmds, OLECMD[] prgCmds, IntPtr pCmdText) => E_NOTIMPL;
        public int SetSite(Microsoft.VisualStudio.OLE.Interop.IServiceProvider psp) => E_NOTIMPL;
        public int GetSite(out Microsoft.VisualStudio.OLE.Interop.IServiceProvider ppSP) { ppSP = null; return E_NOTIMPL; }
        public int QueryClose(out int pfCanClose) { pfCanClose = 1; return 0; }
        public int Close() => 0;
        public int GetGuidProperty(uint itemid, int propid, out Guid pguid) { pguid = Guid.Empty; return E_NOTIMPL; }
        public int SetGuidProperty(uint itemid, int propid, ref Guid rguid) => E_NOTIMPL;
        public int SetProperty(uint itemid, int propid, object var) => E_NOTIMPL;
        public int GetNestedHierarchy(uint itemid, ref Guid iidHierarchyNested, out IntPtr ppHierarchyNested, out uint pitemidNested) { ppHierarchyNested = IntPtr.Zero; pitemidNested = 0; return E_NOTIMPL; }
        /// <summary>
        /// No event sinks are kept, so a refresh here tells no listener that a node's children
        /// changed, unlike the IDE's hierarchy.
        /// </summary>
        public int AdviseHierarchyEvents(IVsHierarchyEvents pEventSink, out uint pdwCookie) { pdwCookie = 0; return E_NOTIMPL; }
        public int UnadviseHierarchyEvents(uint dwCookie) => E_NOTIMPL;
        public int Unused0() => E_NOTIMPL;
        public int Unused1() => E_NOTIMPL;
        public int Unused2() => E_NOTIMPL;
        public int Unused3() => E_NOTIMPL;
        public int Unused4() => E_NOTIMPL;
    }
}
