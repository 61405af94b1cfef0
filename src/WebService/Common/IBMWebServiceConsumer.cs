using System.Web.Services.Description;
using System.Xml;
using IBM.Data.Tools.Provider.Common;
using System.Collections.Generic;
using System.Reflection;


namespace IBM.Data.Tools.WebService.Common
{
    // This class exposes interfaces for consuming .Net web services
    public partial class IBMWebServiceConsumer
    {
        /// <summary>
        /// Keeps a connection and the parsed WSDL state, plus per-operation parameter maps keyed by
        /// parameter name.
        /// </summary>
        private VSConnection _conn;
        private WSDLParser _wsInst;

        private ParameterInfo[] _paramInfoOfSelectedOperation;

        private List<string> _operationList = null;

        // Maintains param names and their xsd types in a hashtable for later retreival
        private Dictionary<string, string> _paramNameWsdlTypeList = new Dictionary<string,string>();

        // Maintains param names and their parameter mode in a hashtable for later retreival
        private Dictionary<string, string> _paramNameWsdlModeList = new Dictionary<string, string>();

        // Maintains param names and their db2 types in a hashtable for later retreival
        private Dictionary<string, string> _paramNameDbTypeList = new Dictionary<string, string>();

        // Maintains param names of the given operation in a list
        private List<string> _paramNames = new List<string>();

        // Namespaces
        private string _inpNamspace = null;
        private string _outNamspace = null;
        private string _protocolDesc = null;

        public VSConnection VsConnInst
        {
            get
            {
                return _conn;

            }
            set
            {
                _conn = value;

            }
        }

        public WSDLParser WsdlParserInst
        {
            get
            {
                return _wsInst;
            }
            set
            {
                _wsInst = value;
            }
        }

        public Dictionary<string, string> ParamNameWsdlTypeList
        {
            get
            {
                return _paramNameWsdlTypeList;
            }
        }

        public Dictionary<string, string> ParamNameWsdlModeList
        {
            get
            {
                return _paramNameWsdlModeList;
            }
        }

        public Dictionary<string, string> ParamNameDbTypeList
        {
            get
            {
                return _paramNameDbTypeList;
            }
        }

        public List<string> ParamNames
        {

            get
            {
                return _paramNames;
            }
        }

        internal ParameterInfo[] ParamInfoForSelectedOperation
        {
            get
            {
                return _paramInfoOfSelectedOperation;
            }
            set
            {
                _paramInfoOfSelectedOperation = value;
            }
        }

        /// <summary>
        /// An empty list counts as not loaded, so every read refetches from the parser until it
        /// returns at least one operation.
        /// </summary>
        public List<string> Operations
        {
            get
            {
                if ((_operationList == null) || (_operationList.Count == 0))
                {
                    _operationList = GetOperations();
                }

                return _operationList;
            }
            set
            {
                _operationList = value;
            }
        }

        public string InpNamspace
        {
            get
            {
                return _inpNamspace;
            }
            set
            {
                _inpNamspace = value;
            }
        }

        public string OutNamspace
        {
            get
            {
                return _outNamspace;
            }
            set
            {
                _outNamspace = value;
            }
        }

        public string ProtocolDescription
        {
            get
            {
                return _protocolDesc;
            }
            set
            {
                _protocolDesc = value;
            }
        }


        public IBMWebServiceConsumer(VSConnection vsConn)
        {
            _conn = vsConn;
        }

        private IBMWebServiceConsumer()
        {
        }

		// Function to initialize the SOAP Stored Procedure parsing
        public void Initialize(string wsdl)
        {
            try
            {
                // Create an XML reader for the file
                XmlTextReader textReader = new XmlTextReader(wsdl);
                // DTD processing is prohibited, so a WSDL containing a DOCTYPE fails to load
                // instead of being expanded.
                textReader.DtdProcessing = DtdProcessing.Prohibit;

                // Read theservice description
                ServiceDescription serviceDescription = ServiceDescription.Read(textReader);

                // Initialize the logical WSParser and parse the web service
                _wsInst = new WSDLParser(serviceDescription);
                _wsInst.Parse();

            }
            catch
            {
                // A WSDL that can't be read leaves no parser, not the previous one; WsdlParserInst
                // then gives null.
                _wsInst = null;
            }

        }

		// Function to initialize the WebService Consumption wizard
        public void Initialize2(string wsdl)
        {
            try
            {
                // Create an XML reader for the file
                XmlTextReader textReader = new XmlTextReader(wsdl);
                textReader.DtdProcessing = DtdProcessing.Prohibit;

                // Read theservice description
                ServiceDescription serviceDescription = ServiceDescription.Read(textReader);

                // Initialize the logical WSParser and parse the web service
                _wsInst = new WSDLParser(serviceDescription);
                _wsInst.Parse();

            }
            catch
            {
                _wsInst = null;
            }

        }

		// Function that initializes parameter info after the user checks the "Service requires web service consumers to know..." check box
        public void InitializeParamInfo(string operation)
        {
            // Resets the state of the previously selected operation before the parser fills it
            // again. The type map is set to null because the out parameter below replaces it.
            _paramInfoOfSelectedOperation = null;
            _paramNameDbTypeList = new Dictionary<string, string>();
            _paramNameWsdlModeList = new Dictionary<string, string>();
            _protocolDesc = null;
            _paramNameWsdlTypeList = null;

            // First populate parameter names
            _wsInst.InitializeParameterInfo(operation, out _paramNames, out _paramNameWsdlTypeList, out _paramNameWsdlModeList, out _inpNamspace, out _outNamspace, out _protocolDesc);

            // Resolve db2 type from xml type for parameter names
            ResolveParamDbDataTypes();
        }

		// Function to get a set of params for an operation
        internal void GetParamsForAnOperation()
        {
            if (_paramInfoOfSelectedOperation == null)
            {
                return;
            }

            foreach (ParameterInfo param in _paramInfoOfSelectedOperation)
            {
                _paramNames.Add(param.Name);
            }
        }

        // Function that maps .NET WSDL datatypes to DB2 data types
        internal void ResolveParamDbDataTypes()
        {
            string paramName, paramXmlType;
            // Loop through all params and resolve db2 data mode for the corresponding xml data type
            foreach (string param in ParamNames)
            {
                paramXmlType = null;
                // Get param name from wsdl to cs transaltor table (here table would be translator type between cs and db2)
                if (ParamNameWsdlTypeList.TryGetValue(param, out paramXmlType))
                {
                    string paramDbType = GetParamDB2Types(paramXmlType);
                    // Add throws on a duplicate name, so this must run only on a freshly cleared
                    // map.
                    _paramNameDbTypeList.Add(param, paramDbType);
                }
            }
        }

		// Function that resolves param mode types
        internal void ResolveParamModeTypes()
        {
            if (_paramInfoOfSelectedOperation == null)
            {
                return;
            }

            string modeType = "In";
            foreach (ParameterInfo param in _paramInfoOfSelectedOperation)
            {
                if (param.IsIn)
                {
                    modeType = "In";
                }
                else if (param.IsOut)
                {
                    modeType = "Out";
                }
                else if (param.IsRetval)
                {
                    modeType = "Return";
                }
                else
                {
                    modeType = "In";
                }
                // Add throws if a name is already in the map, for example after a second call
                // without reset.
                _paramNameWsdlModeList.Add(param.Name, modeType);
            }
        }

		// Function to obtain the operations list from a web service
        public List<string> GetOperations()
        {
            // Throws when no WSDL loaded, since the parser instance is null.
            return WsdlParserInst.OperationsList;
        }

		// Function to obtaion the binding locations list from a web service
        public List<string> GetBindingLocations()
        {
            return _wsInst.BindingLocationList;
        }

		// Function that obtains operations list by initializing ws Communication info in advance
        public List<string> GetOperations2()
        {
            return _wsInst.ListWebMethods();
        }

		// Function to initialize parameter info
        public void InitializeParamInfo2(string operation)
        {
            // Populate parameter names , corresponding mode check combos, and mode types
            _wsInst.InitializeParameterInfo(operation, out _paramNames, out _paramNameWsdlTypeList, out _paramNameWsdlModeList, out _inpNamspace, out _outNamspace, out _protocolDesc);
        }

    }
}
