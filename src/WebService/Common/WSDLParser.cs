/*
 * Reads one WSDL service description and turns it into plain strings for a caller: endpoint
 * locations, operation names and, for one Soap operation, the names, type labels and modes of its
 * input parameters. The constructor stores the description and its schemas. Parse walks every
 * service and port, classifies each binding as Soap, HttpPost or HttpGet, and fills the location
 * and operation lists. InitializeParameterInfo finds one operation by name and passes it to the
 * public TranslateOperation, which reads the binding style and body namespaces and expands the
 * input message parts with a SchemaParser. The list properties and the protocol description stay
 * empty until Parse runs or ProtocolDescription is set.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.Windows.Forms;
using System.Web.Services;
using System.Web.Services.Description;
using Binding = System.Web.Services.Description.Binding;
using Message = System.Web.Services.Description.Message;

namespace IBM.Data.Tools.WebService.Common
{
    /// <summary>
    /// Parses a service description.
    /// It utilizes a combination of .Net classes and 
    /// generic methods  to get its job done.
    /// </summary>
    public class WSDLParser
    {
        /// <summary>
        /// Schemas from the description's types section, taken once in the constructor; each
        /// TranslateOperation call builds a SchemaParser over them.
        /// </summary>
        private XmlSchemas Schemas;

        /// <summary>
        /// Holds the location of the most recently parsed binding.
        /// </summary>
        private string _ProtocolDescription;

        /// <summary>
        /// Stays null until Parse runs. After that it holds only the operations of the last Soap
        /// port Parse visited.
        /// </summary>
        private List<string> _OperationsList;


        /// <summary>
        /// The operations list is a list of WSDL operations
        /// </summary>
        public List<string> OperationsList
        {
            get { return _OperationsList; }
        }

        /// <summary>
        /// Stays null until Parse runs. Parse replaces it for each service, so afterwards it holds
        /// the port locations of the last service only.
        /// </summary>
        private List<string> _BindingLocationList;

        /// <summary>
        /// Binding Location List gives the web service provider
        /// a clue of where to connect to.
        /// </summary>
        public List<string> BindingLocationList
        {
            get { return _BindingLocationList; }
        }

        /// <summary>
        /// ProtocolDescription contains the location of the last parsed binding.
        /// </summary>
        public string ProtocolDescription
        {
            get { return _ProtocolDescription; }
            set { _ProtocolDescription = value; }
        }

        /// <summary>
        /// Holds only the description given to the constructor. Every lookup indexes it at 0 or
        /// resolves bindings and port types through it.
        /// </summary>
        private ServiceDescriptionCollection ServiceDescriptions = new ServiceDescriptionCollection();

        ///<summary>
        /// Constructor
        ///</summary>
        ///<param name="service">The service being passed is from a Service Description Class
        /// which in turn has gathered a description of an endpoint from the WSDLReader class.</param>
        public WSDLParser(ServiceDescription service)
        {
            // The description goes into the collection first, so GetBinding and GetPortType can
            // resolve qualified names against it.
            ServiceDescriptions.Add(service);
            Schemas = service.Types.Schemas;

            // An empty name falls back first to the retrieval URL and then, if that is empty too,
            // to the target namespace.
            if (service.Name == string.Empty)
            {
                service.Name = service.RetrievalUrl;
            }
            if (service.Name == string.Empty)
            {
                service.Name = service.TargetNamespace;
            }
        }

        /// <summary>
        /// Determines the soap protocol for the given binding
        /// </summary>
        private string GetProtocolForBinding(Binding Bind)
        {
            // A Soap binding extension wins over any Http binding on the same binding. An Http
            // binding whose verb is neither exactly "POST" nor "GET" (the comparison is
            // case-sensitive) yields the empty string, as does a binding with neither extension.
            if (Bind.Extensions.Find(typeof(SoapBinding)) != null)
            {
                return "Soap";
            }
            else
            {
                HttpBinding http = (HttpBinding)(Bind.Extensions.Find(typeof(HttpBinding)));
                if (http != null)
                {
                    if (http.Verb == "POST")
                    {
                        return "HttpPost";
                    }
                    if (http.Verb == "GET")
                    {
                        return "HttpGet";
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// ListWebMethods scans the wsdl, using .net
        /// </summary>
        /// <returns>A list of web methods/operations (as strings)</returns>
        public List<string> ListWebMethods()
        {
            List<string> opList = new List<string>();

            // Goes through every port of every service, whatever its protocol. If one operation is
            // exposed on a Soap port, an HttpGet port and an HttpPost port, its name appears three
            // times in the result.
            foreach (Service service in ServiceDescriptions[0].Services)
            {
                foreach (Port port in service.Ports)
                {
                    XmlQualifiedName bindingName = port.Binding;
                    Binding binding = ServiceDescriptions.GetBinding(bindingName);
                    PortType portType = ServiceDescriptions.GetPortType(binding.Type);

                    foreach (Operation op in portType.Operations)
                    {
                        opList.Add(op.Name);
                    }
                }
            }
    

            return opList;
        }


        /// <summary>
        /// This is the list of parameter names of the designated operation
        /// </summary>
        /// <param name="operationName"></param>
        /// <param name="parmNames"></param>
        /// <param name="parmWsdl"></param>
        /// <param name="parmMode"></param>
        /// <param name="protocolDescription"></param>
        /// <param name="inpNamspace"></param>
        /// <param name="outNamspace"></param>
        public void InitializeParameterInfo(string operationName, out List<string> parmNames, out Dictionary<string, string> parmWsdl, out Dictionary<string, string> parmMode, out string inpNamspace, out string outNamspace, out string protocolDescription)
        {
            parmNames = new List<string>();
            parmWsdl = new Dictionary<string, string>();
            parmMode = new Dictionary<string, string>();

            inpNamspace = null; outNamspace = null;
            // The protocol description is copied before the search. Unless ProtocolDescription was
            // set, it is whatever location Parse last stored, or null if Parse has not run.
            protocolDescription = _ProtocolDescription;
            foreach (Service service in ServiceDescriptions[0].Services)
            {
                foreach (Port port in service.Ports)
                {
                    XmlQualifiedName bindingName = port.Binding;
                    Binding binding = ServiceDescriptions.GetBinding(bindingName);
                    PortType portType = ServiceDescriptions.GetPortType(binding.Type);
                    string protocol = GetProtocolForBinding(binding);

                    foreach (OperationBinding operationBinding in binding.Operations)
                    {
                
                        foreach (Operation operation in portType.Operations)
                        {
                            // The first operation with this name, read with its own operation
                            // binding, ends the whole search, even when its binding is not Soap.
                            // In that case the empty collections are returned.
                            if (operation.Name != operationName || operationBinding.Name != operationName)
                                continue;
                            // The protocol is tested again here. It is the same value already held
                            // in protocol, because both come from the same binding.
                            if (GetProtocolForBinding(binding) == "Soap")
                            {

                                TranslateOperation(port, operationBinding, operation, protocol, out parmNames, out parmWsdl, out parmMode, out inpNamspace, out outNamspace);
                                
                            }
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Forwards to the overload below and copies its style and body uses. The two
        /// encoding-style outputs are set to empty strings and stay that way.
        /// </summary>
        private void TranslateOperation(OperationBinding binding, Operation operation, out SoapBindingStyle style, out SoapBindingUse inputUse, out SoapBindingUse outputUse, out string inputEncodingStyle, out string outputEncodingStyle, out string inputNamespace, out string outputNamespace)
        {
            style = SoapBindingStyle.Document;
            outputUse = SoapBindingUse.Literal;
            inputUse = SoapBindingUse.Literal;
            inputEncodingStyle = String.Empty;
            outputEncodingStyle = String.Empty;
            SoapBindingStyle bindingStyle;
            SoapBindingUse bodyInputUse;
            SoapBindingUse bodyOutputUse;

            this.TranslateOperation(binding, out bindingStyle, out bodyInputUse, out bodyOutputUse, out inputNamespace, out outputNamespace);
            style = bindingStyle;
            outputUse = bodyOutputUse;
            inputUse = bodyInputUse;
        }

        private void TranslateOperation(OperationBinding binding, out SoapBindingStyle style, out SoapBindingUse inputUse, out SoapBindingUse outputUse, out string inputNamespace, out string outputNamespace)
        {
            // These defaults are what a caller gets when the operation binding has no Soap
            // extension, because the early return below leaves them untouched.
            style = SoapBindingStyle.Document;
            inputUse = SoapBindingUse.Literal;
            outputUse = SoapBindingUse.Literal;
            inputNamespace = "";
            outputNamespace = "";
            
            if (binding.Extensions != null)
            {
                SoapOperationBinding soapOperationBinding = binding.Extensions.Find(typeof(SoapOperationBinding)) as SoapOperationBinding;
                if (soapOperationBinding == null)
                {
                    return;
                }
                // The style is copied as declared, so it can be SoapBindingStyle.Default when the
                // operation does not state one.
                style = soapOperationBinding.Style;
                if (null != binding.Input)
                {
                    // Input and output are read independently. A missing body extension on one
                    // side leaves that side at Literal with an empty namespace.
                    SoapBodyBinding inputBodyBinding = binding.Input.Extensions.Find(typeof(SoapBodyBinding)) as SoapBodyBinding;
                    if (inputBodyBinding != null)
                    {
                        inputUse = inputBodyBinding.Use;
                        inputNamespace = inputBodyBinding.Namespace;
                    }
                }
                if (null != binding.Output)
                {
                    SoapBodyBinding outputBodyBinding = binding.Output.Extensions.Find(typeof(SoapBodyBinding)) as SoapBodyBinding;
                    if (outputBodyBinding != null)
                    {
                        outputUse = outputBodyBinding.Use;
                        outputNamespace = outputBodyBinding.Namespace;
                    }
                }
            }
        }

        /// <summary>
        /// Converts the operation schema into parameter lists
        /// </summary>
        /// <returns></returns>
        public void TranslateOperation(Port port, OperationBinding obin, Operation oper, string protocol, out List<string> parmNames, out Dictionary<string, string> parmWsdl, out Dictionary<string, string> parmMode, out string inpNamspace, out string outNamspace)
        {
            SoapBindingStyle style = SoapBindingStyle.Default;
            SoapBindingUse inputUse = SoapBindingUse.Default;
            SoapBindingUse outputUse = SoapBindingUse.Default;
            // All three collections start empty, so a call whose operation has no input message
            // returns empty lists and dictionaries.
            parmNames = new List<string>();
            parmWsdl = new Dictionary<string, string>();
            parmMode = new Dictionary<string, string>();

            string encodingStyle = string.Empty;
            string outputEncondingStyle = string.Empty;
            inpNamspace = string.Empty;
            outNamspace = string.Empty;

        

            // Passes the operation binding and the operation to the private overload. Only the
            // style, the body uses and the two body namespaces come back filled.
            this.TranslateOperation(obin, oper,out style, out inputUse, out outputUse, out encodingStyle, out outputEncondingStyle, out inpNamspace, out outNamspace);
            string documentation = string.Empty;
            documentation += oper.Documentation + "\n";
            documentation += "Style: " + style.ToString() + "\n";
            SchemaParser parser = new SchemaParser(Schemas);
            MessageCollection messages = ServiceDescriptions[0].Messages;
            Object o = null;
            

            Message m = null;
            if (oper.Messages.Input != null)
            {
                // The message is looked up in the first description by the local name of the input
                // message only.
                m = messages[oper.Messages.Input.Message.Name];
            }

            TreeNode root = null;
            XmlSchemaComplexType type = null;
            XmlSchemaSequence seq = null;
            XmlSchemaChoice choice = null;
            XmlSchemaAll all = null;

            if (m != null)
            {
                foreach (MessagePart part in m.Parts)
                {
                    root = null;
                    // The part name is recorded before its type is examined. A later expansion of
                    // a complex type clears it again.
                    parmNames.Add(part.Name);

                    // An element reference is translated when one is present. Otherwise the part's
                    // type name is translated. In both cases o receives the schema object the
                    // parser reports, and it may be null.
                    if (part.Element != XmlQualifiedName.Empty)
                    {
                        root = parser.Translate(part.Element, out o);
                    }
                    else
                    {
                        root = parser.Translate(part.Type, out o);
                    }

                    // A part typed with a built-in XML Schema type is mapped without using the
                    // tree. Example: part "count" of type xs:int gives parmWsdl["count"] =
                    // "xsd:int" and mode "in".
                    if (part.Type.Namespace == System.Xml.Schema.XmlSchema.Namespace)
                    {
                        if (!part.Type.IsEmpty)
                        {
                            parmWsdl.Add(part.Name, "xsd:" + part.Type.Name);
                            parmMode.Add(part.Name, "in");
                            continue;
                        }
                    }

                    // When the parser gives no tree, or a tree with no children, the operation
                    // name stands in as the type label.
                    if (root == null || root.FirstNode == null)
                    {
                        parmWsdl.Add(part.Name, oper.Name);
                        parmMode.Add(part.Name, "in");
                        continue;
                    }

                    // With a tree but no schema object, the text of the tree's first node becomes
                    // the type label.
                    if (o == null)
                    {
                        parmWsdl.Add(part.Name, root.FirstNode.Text);
                        parmMode.Add(part.Name, "in");
                        continue;
                    }

                    type = null;
                    seq = null;
                    choice = null;
                    // Exactly one of type, seq and choice can end up non-null, because each later
                    // cast is tried only when the earlier one failed. A complex type stops the
                    // chain here, since choice is cast from the same object and gets null.
                    type = o as XmlSchemaComplexType;
                    if (type == null)
                    {
                        seq = o as XmlSchemaSequence;
                    }
                    if (seq == null)
                    {
                        choice = o as XmlSchemaChoice;
                    }

                    // Clearing parmNames drops every name gathered so far, including those of
                    // earlier parts. Each branch below then returns from the whole method, so
                    // later parts and the fault loop are never reached.
                    parmNames.Clear();
                    all = null;
                    if (type != null)
                    {
                        // Only an all particle is expanded for a complex type. A complex type
                        // built on a sequence or choice particle goes to the fallback at the end
                        // of the loop.
                        all = type.Particle as XmlSchemaAll;
                    }

                    if (all != null)
                    {
                        for (int i = 0; i < all.Items.Count;i++ )
                        {
                            XmlSchemaElement child = all.Items[i] as XmlSchemaElement;
                
                            // Each child is labelled "xsd:" plus its type's local name whatever
                            // that type's namespace is. Example: an all with a:int and b:string
                            // gives parmNames [a, b], parmWsdl {a: "xsd:int", b: "xsd:string"} and
                            // both modes "in".
                            string childName = child.Name;
                            string childType = "xsd:" + child.SchemaTypeName.Name;
                            string childTypeNamespace = child.SchemaTypeName.Namespace;
                            // Dictionary.Add throws ArgumentException on a duplicate key. Two
                            // children with the same name, or a child named like an earlier part,
                            // make the call fail.
                            parmWsdl.Add(childName, childType);
                            parmMode.Add(childName, "in");
                            parmNames.Add(childName);
                        }
                        return;
                    }

                    if (seq != null)
                    {
                        // A sequence object returned directly by the parser is expanded in
                        // document order. This gives the same name, type label and mode entries as
                        // the all branch.
                        for (int i = 0; i < seq.Items.Count; i++)
                        {
                            XmlSchemaElement child = seq.Items[i] as XmlSchemaElement;
                            
                            // A wildcard or nested group in the sequence names no parameter.
                            if (child == null)
                                continue;
                            string childName = child.Name;
                            string childType = "xsd:" + child.SchemaTypeName.Name;
                            string childTypeNamespace = child.SchemaTypeName.Namespace;
                            parmWsdl.Add(childName, childType);
                            parmMode.Add(childName, "in");
                            parmNames.Add(childName);
                        }
                        return;
                    }

                    if (choice != null)
                    {
                        // A choice is flattened as if every alternative were a separate input
                        // parameter, each with mode "in".
                        for (int i = 0; i < choice.Items.Count; i++)
                        {
                            XmlSchemaElement child = choice.Items[i] as XmlSchemaElement;
                    
                            if (child == null)
                                continue;
                            string childName = child.Name;
                            string childType = "xsd:" + child.SchemaTypeName.Name;
                            string childTypeNamespace = child.SchemaTypeName.Namespace;
                            parmWsdl.Add(childName, childType);
                            parmMode.Add(childName, "in");
                            parmNames.Add(childName);
                        }
                        return;
                    }

                    // A complex type without an all particle maps to the first node's text. Here
                    // the part name is added back to parmNames.
                    parmWsdl.Add(part.Name, root.FirstNode.Text);
                    parmMode.Add(part.Name, "in");
                    parmNames.Add(part.Name);
                }
            }

            foreach (OperationFault oFault in oper.Faults)
            {
                
                // Each fault message is looked up in the first description by its local name.
                Message mFault = messages[oFault.Message.Name];
            
            }
        }

        /// <summary>
        /// Parse.
        /// Essentially determines the type of web service methods (operations) available
        /// on the given service.
        /// </summary>
        public void Parse()
        {
            // The operation list is created here, before any service is visited, so a description
            // with no Soap port still leaves it empty rather than null.
            _OperationsList = new List<string>();
            foreach (Service service in ServiceDescriptions[0].Services)
            {
                // The location list is rebuilt for each service instead of once, so locations from
                // earlier services are discarded.
                _BindingLocationList = new List<string>();
                foreach (Port port in service.Ports)
                {
                    Binding binding;
                    XmlQualifiedName bindingName = port.Binding;
                    PortType portType;

                    binding = ServiceDescriptions.GetBinding(bindingName);
                    portType = ServiceDescriptions.GetPortType(binding.Type);
                    string protocol = GetProtocolForBinding(binding);
                    // The address extension is read according to the binding's protocol. The
                    // location becomes both the latest ProtocolDescription and a new entry in the
                    // location list. A binding of unknown protocol adds nothing.
                    switch (protocol)
                    {
                        case "Soap":
                            SoapAddressBinding soapAddress = (SoapAddressBinding)port.Extensions.Find(typeof(SoapAddressBinding));
                            _ProtocolDescription = soapAddress.Location;
                            _BindingLocationList.Add(_ProtocolDescription);
                            break;
                        case "HttpPost":
                            HttpAddressBinding httpPostAddress = (HttpAddressBinding)port.Extensions.Find(typeof(HttpAddressBinding));
                            _ProtocolDescription = httpPostAddress.Location;
                            _BindingLocationList.Add(_ProtocolDescription);
                            break;
                        case "HttpGet":
                            HttpAddressBinding httpGetAddress = (HttpAddressBinding)port.Extensions.Find(typeof(HttpAddressBinding));
                            _ProtocolDescription = httpGetAddress.Location;
                            _BindingLocationList.Add(_ProtocolDescription);
                            break;
                    }

                    if (protocol == "Soap")
                    {
                        // Each Soap port starts a fresh list, so the operations of an earlier Soap
                        // port are replaced rather than merged.
                        _OperationsList = new List<string>();
                    }
                    foreach (Operation oper in portType.Operations)
                    {
                        // Operations are collected only for Soap ports. Http ports contribute a
                        // location but no operation names.
                        if (protocol == "Soap")
                        {
                            _OperationsList.Add(oper.Name);
                        }
                    }
                }
            }
      
        }
    }
}
