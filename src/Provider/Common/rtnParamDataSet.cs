/*
 * Holds parameter-like records as rows of one typed table, RTNPARAM, inside a typed DataSet, each
 * row carrying four string columns: PARMNAME, TYPE, DIRECTION and VALUE. The outer set builds the
 * table in InitClass, and InitVars re-reads the cached table and column fields whenever the table
 * collection is rebuilt: after deserialization, Clone, XML reading, or a removal caught by
 * SchemaChanged. The table overrides NewRowFromBuilder, so the rows it builds are RTNPARAMRow
 * objects that reach their columns through the table's cached fields. Column edits are forwarded
 * as typed per-column events unless SuspendValidation is set, and row edits are forwarded as
 * RTNPARAMRowChangeEvent. Static schema methods describe the set and the table for XML
 * serialization.
 */
namespace IBM.Data.Tools.Provider.Common {
        using System;
        using System.Data;
        /// <summary>
        ///Represents a strongly typed in-memory cache of data.
        ///</summary>
        [global::System.Serializable()]
        [global::System.ComponentModel.DesignerCategoryAttribute("code")]
        [global::System.ComponentModel.ToolboxItem(true)]
        [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedDataSetSchema")]
        [global::System.Xml.Serialization.XmlRootAttribute("rtnParamDataSet")]
        public class rtnParamDataSet : DataSet {
                /// <summary>
                /// Cached reference to the set's RTNPARAM table. InitClass sets it, and InitVars
                /// refreshes it. It is null whenever the set holds no table by that name, for
                /// example right after Reset or a table removal.
                /// </summary>
                private RTNPARAMDataTable tableRTNPARAM;
                /// <summary>
                /// Builds the default schema between BeginInit and EndInit, then subscribes
                /// SchemaChanged. The subscription comes after InitClass, so the table that
                /// InitClass adds is set up directly rather than through the handler.
                /// </summary>
                public rtnParamDataSet() {
                        this.BeginInit();
                        this.InitClass();
                        // One handler watches both Tables and Relations. A Remove on either
                        // collection makes SchemaChanged re-read the cached table field.
                        System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
                        base.Tables.CollectionChanged += schemaChangedHandler1;
                        base.Relations.CollectionChanged += schemaChangedHandler1;
                        this.EndInit();
                }
                
                /// <summary>
                /// Deserialization constructor with two paths. Binary payloads are restored fully
                /// by the base class, while XML payloads carry a schema string that this
                /// constructor rebuilds from.
                /// </summary>
                protected rtnParamDataSet(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                        base(info, context) {
                        // On the binary path the tables already exist and the typed table's own
                        // serialization constructor has bound its columns. InitVars(false)
                        // therefore only re-reads the cached table field and does not re-bind the
                        // columns.
                        if ((this.IsBinarySerialized(info, context) == true)) {
                                this.InitVars(false);
                                System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler = new System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
                                this.Tables.CollectionChanged += schemaChangedHandler;
                                this.Relations.CollectionChanged += schemaChangedHandler;
                                return;
                        }
                        // The XML path reads the schema text stored under "XmlSchema". If it is
                        // null, the default schema from InitClass is used instead.
                        string strSchema = ((string)(info.GetValue("XmlSchema", typeof(string))));
                        if ((strSchema != null)) {
                                DataSet ds = new DataSet();
                                // The schema is loaded into a plain scratch DataSet first, so its
                                // settings and tables can be copied selectively into this typed
                                // set.
                                ds.ReadXmlSchema(new System.Xml.XmlTextReader(new System.IO.StringReader(strSchema)));
                                // Only a table named RTNPARAM is turned into the typed table. The
                                // copy constructor takes table-level settings but no columns.
                                // Adding it before Merge means Merge fills this typed table
                                // instead of adding a plain DataTable under the same name, which
                                // the cast in InitVars could not handle.
                                if ((ds.Tables["RTNPARAM"] != null)) {
                                        base.Tables.Add(new RTNPARAMDataTable(ds.Tables["RTNPARAM"]));
                                }
                                // Set-level settings are copied before Merge so the merged table
                                // lives under the same name, namespace, locale and case rules as
                                // the source.
                                this.DataSetName = ds.DataSetName;
                                this.Prefix = ds.Prefix;
                                this.Namespace = ds.Namespace;
                                this.Locale = ds.Locale;
                                this.CaseSensitive = ds.CaseSensitive;
                                this.EnforceConstraints = ds.EnforceConstraints;
                                // preserveChanges is false, and MissingSchemaAction.Add creates in
                                // this set any columns and tables present only in ds. This is how
                                // the empty typed table receives its four columns.
                                this.Merge(ds, false, System.Data.MissingSchemaAction.Add);
                                // Runs after Merge because the columns only exist once Merge has
                                // added them. InitVars(true) binds both the table field and the
                                // table's column fields.
                                this.InitVars();
                        }
                        else {
                                // No schema text in the payload, so the set falls back to the same
                                // default layout the public constructor builds.
                                this.BeginInit();
                                this.InitClass();
                                this.EndInit();
                        }
                        // Reads the data part of the serialized payload into the tables that have
                        // just been set up. The schema therefore has to be complete before this
                        // call.
                        GetSerializationData(info, context);
                        // Subscribed last, so none of the table additions made during restoration
                        // reach the handler.
                        System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
                        base.Tables.CollectionChanged += schemaChangedHandler1;
                        this.Relations.CollectionChanged += schemaChangedHandler1;
                }
                /// <summary>
                /// Typed access to the RTNPARAM table. It returns the cached field, so it can be
                /// null when the set currently has no table with that name.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.ComponentModel.Browsable(false)]
                [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Content)]
                public RTNPARAMDataTable RTNPARAM {
                        get {
                                return this.tableRTNPARAM;
                        }
                }
                /// <summary>
                /// Hides the base property only to change designer serialization visibility. It
                /// returns the same collection as base.Tables.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
                public new DataTableCollection Tables {
                        get {
                                return base.Tables;
                        }
                }
                
                /// <summary>
                /// Same as Tables: the same base collection, hidden from designer serialization.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.ComponentModel.DesignerSerializationVisibility(global::System.ComponentModel.DesignerSerializationVisibility.Hidden)]
                public new DataRelationCollection Relations {
                        get {
                                return base.Relations;
                        }
                }
                
                /// <summary>
                /// The DefaultValue of false matches what InitClass assigns. The getter and setter
                /// pass straight through to the base property.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                [global::System.ComponentModel.DefaultValue(false)]
                public new bool EnforceConstraints {
                        get {
                                return base.EnforceConstraints;
                        }
                        set {
                                base.EnforceConstraints = value;
                        }
                }
                /// <summary>
                /// The cloned set gets its own table objects, so InitVars re-reads RTNPARAM from
                /// the clone's own Tables. Without this, the clone's RTNPARAM property would not
                /// reflect the clone's table.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                public override DataSet Clone() {
                        rtnParamDataSet cln = ((rtnParamDataSet)(base.Clone()));
                        cln.InitVars();
                        return cln;
                }
                
                /// <summary>
                /// Returning false keeps the Tables collection out of designer serialization,
                /// together with the Hidden visibility on the Tables property.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                protected override bool ShouldSerializeTables() {
                        return false;
                }
                
                /// <summary>
                /// Returning false likewise keeps Relations out of designer serialization.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                protected override bool ShouldSerializeRelations() {
                        return false;
                }
                /// <summary>
                /// Replaces the whole content of the set from XML. It clears the set, reads schema
                /// and data into a scratch set, then wraps RTNPARAM and merges, following the same
                /// pattern as the deserialization constructor.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                protected override void ReadXmlSerializable(System.Xml.XmlReader reader) {
                        // Reset removes the existing tables. That removal reaches SchemaChanged,
                        // which nulls the cached table field until InitVars runs at the end of
                        // this method.
                        this.Reset();
                        DataSet ds = new DataSet();
                        // ReadXml on a fresh DataSet infers or reads the schema together with the
                        // rows, so ds holds both the structure and the data before anything is
                        // copied.
                        ds.ReadXml(reader);
                        if ((ds.Tables["RTNPARAM"] != null)) {
                                base.Tables.Add(new RTNPARAMDataTable(ds.Tables["RTNPARAM"]));
                        }
                        this.DataSetName = ds.DataSetName;
                        this.Prefix = ds.Prefix;
                        this.Namespace = ds.Namespace;
                        this.Locale = ds.Locale;
                        this.CaseSensitive = ds.CaseSensitive;
                        this.EnforceConstraints = ds.EnforceConstraints;
                        // Brings the rows and any missing columns into the typed table added just
                        // above. The set-level flags were copied first so they apply to the merged
                        // data.
                        this.Merge(ds, false, System.Data.MissingSchemaAction.Add);
                        this.InitVars();
                }
                
                /// <summary>
                /// Writes this set's schema into a memory stream and parses it back as an XmlSchema
                /// object. The schema methods below hand this object to the serializer.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                protected override global::System.Xml.Schema.XmlSchema GetSchemaSerializable() {
                        System.IO.MemoryStream stream = new System.IO.MemoryStream();
                        this.WriteXmlSchema(new System.Xml.XmlTextWriter(stream, null));
                        // Rewinds to the start of the stream. Otherwise the reader would begin at
                        // the end of the written schema and find nothing to read.
                        stream.Position = 0;
                        return global::System.Xml.Schema.XmlSchema.Read(new System.Xml.XmlTextReader(stream), null);
                }
                
                /// <summary>
                /// Shorthand for InitVars(true), which rebinds both the table field and the table's
                /// column fields.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                internal void InitVars() {
                        this.InitVars(true);
                }
                
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                internal void InitVars(bool initTable) {
                        this.tableRTNPARAM = ((RTNPARAMDataTable)(base.Tables["RTNPARAM"]));
                        // initTable false is used only on the binary deserialization path, where
                        // the table has already bound its own columns.
                        if ((initTable == true)) {
                                if ((this.tableRTNPARAM != null)) {
                                        this.tableRTNPARAM.InitVars();
                                }
                        }
                }
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                private void InitClass() {
                        this.DataSetName = "rtnParamDataSet";
                        this.Prefix = "";
                        // This namespace string is the value the schema methods publish as the
                        // fixed namespace attribute and as the legacy wildcard namespace.
                        this.Namespace = "http://tempuri.org/rtnParamDataSet.xsd";
                        this.Locale = new System.Globalization.CultureInfo("en-US");
                        this.CaseSensitive = false;
                        this.EnforceConstraints = false;
                        this.tableRTNPARAM = new RTNPARAMDataTable();
                        base.Tables.Add(this.tableRTNPARAM);
                        this.ExtendedProperties.Add("DSGenerator_DataSetName", "rtnParamDataSet");
                        this.ExtendedProperties.Add("User_DataSetName", "rtnParamDataSet");
                }
                
                /// <summary>
                /// Returning false keeps the RTNPARAM property out of designer serialization.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                private bool ShouldSerializeRTNPARAM() {
                        return false;
                }
                /// <summary>
                /// Reacts only to removals. Code that adds tables, such as the constructors and
                /// ReadXmlSerializable, calls InitVars itself. For example,
                /// Tables.Remove("RTNPARAM") leads here, and InitVars then sets the cached field to
                /// null.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                private void SchemaChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e) {
                        if ((e.Action == System.ComponentModel.CollectionChangeAction.Remove)) {
                                this.InitVars();
                        }
                }
                /// <summary>
                /// Schema provider named in the class's XmlSchemaProvider attribute. It adds the
                /// full schema of a fresh default set to xs, then returns a complex type whose
                /// shape depends on PublishLegacyWSDL.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedDataSetSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                        rtnParamDataSet ds = new rtnParamDataSet();
                        global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                        global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                        xs.Add(ds.GetSchemaSerializable());
                        // Legacy form: a single wildcard element in the set's own namespace.
                        if ((PublishLegacyWSDL() == true)) {
                            global::System.Xml.Schema.XmlSchemaAny any = new global::System.Xml.Schema.XmlSchemaAny();
                            any.Namespace = ds.Namespace;
                            sequence.Items.Add(any);
                        }
                        else {
                            // Non-legacy form: two optional, lax wildcards, one in the XML Schema
                            // namespace and one in the diffgram namespace, so the element can
                            // carry an inline schema followed by diffgram data.
                            global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                            any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                            any1.MinOccurs = new decimal(0);
                            any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                            sequence.Items.Add(any1);
                            
                            global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                            any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                            any2.MinOccurs = new decimal(0);
                            any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                            sequence.Items.Add(any2);

                            // decimal.MaxValue is how XmlSchema represents an unbounded maxOccurs,
                            // so the pair of wildcards may repeat.
                            sequence.MaxOccurs = decimal.MaxValue;
                            // Adds a "namespace" attribute fixed to this set's namespace, tying
                            // the element to the schema added to xs.
                            global::System.Xml.Schema.XmlSchemaAttribute attribute = new global::System.Xml.Schema.XmlSchemaAttribute();
                            attribute.Name = "namespace";
                            attribute.FixedValue = ds.Namespace;
                            type.Attributes.Add(attribute);
                        }
                        type.Particle = sequence;
                        return type;
                }

                /// <summary>
                /// Decides the schema form from the "system.data.dataset" configuration section. If
                /// the section or its WSDL_VERSION key is missing, it returns true, meaning legacy.
                /// </summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                protected static bool PublishLegacyWSDL() {
                        System.Collections.Specialized.NameValueCollection settings = ((System.Collections.Specialized.NameValueCollection)(System.Configuration.ConfigurationSettings.GetConfig("system.data.dataset")));
                        if ((settings != null)) {
                                string[] legacyWSDL = settings.GetValues("WSDL_VERSION");
                                if ((legacyWSDL != null)) {
                                        // Only the first WSDL_VERSION value is used. It is parsed
                                        // with the current culture, because the provider is null,
                                        // and compared with 2. For example "1.0" gives true
                                        // (legacy) and "2.0" gives false.
                                        return (float.Parse(legacyWSDL[0], null) < 2f);
                                }
                        }
                        return true;
                }
                /// <summary>
                ///Represents the strongly named DataTable class.
                ///</summary>
                [global::System.Serializable()]
                [global::System.Xml.Serialization.XmlSchemaProviderAttribute("GetTypedTableSchema")]
                public class RTNPARAMDataTable : DataTable , global::System.Collections.IEnumerable {
                        /// <summary>
                        /// Column fields bound by InitClass when the table is built, or by InitVars
                        /// after cloning or deserialization. Each is null if the matching column is
                        /// missing.
                        /// </summary>
                        private DataColumn columnPARMNAME;
                        private DataColumn columnTYPE;
                        private DataColumn columnDIRECTION;
                        
                        private DataColumn columnVALUE;

                        /// <summary>
                        /// When true, OnColumnChanging and OnColumnChanged skip the typed
                        /// per-column events. Base column events and row events still fire.
                        /// </summary>
                        private bool _suspendValidation = false;
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public RTNPARAMDataTable() {
                                this.TableName = "RTNPARAM";
                                this.BeginInit();
                                this.InitClass();
                                this.EndInit();
                        }
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        internal RTNPARAMDataTable(DataTable table) {
                                this.TableName = table.TableName;
                                if ((table.CaseSensitive != table.DataSet.CaseSensitive)) {
                                        this.CaseSensitive = table.CaseSensitive;
                                }
                                // Locales are compared by their string form. For example, en-US on
                                // both the table and its set is not copied.
                                if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) {
                                        this.Locale = table.Locale;
                                }
                                if ((table.Namespace != table.DataSet.Namespace)) {
                                        this.Namespace = table.Namespace;
                                }
                                this.Prefix = table.Prefix;
                                this.MinimumCapacity = table.MinimumCapacity;
                        }
                        
                        /// <summary>
                        /// The base class restores columns and rows from the payload, and InitVars
                        /// then binds the column fields by name.
                        /// </summary>
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        protected RTNPARAMDataTable(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : 
                                base(info, context) {
                                this.InitVars();
                        }
                        
                        /// <summary>
                        /// Internal column accessors used by RTNPARAMRow to read and write values
                        /// without looking columns up by name.
                        /// </summary>
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        internal DataColumn PARMNAMEColumn {
                                get {
                                        return this.columnPARMNAME;
                                }
                        }

                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        internal DataColumn TYPEColumn {
                                get {
                                        return this.columnTYPE;
                                }
                        }

                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        internal DataColumn DIRECTIONColumn {
                                get {
                                        return this.columnDIRECTION;
                                }
                        }
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        internal DataColumn VALUEColumn {
                                get {
                                        return this.columnVALUE;
                                }
                        }
                        
                        /// <summary>
                        /// Equals Rows.Count, which also counts rows marked Deleted until changes
                        /// are accepted.
                        /// </summary>
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        [global::System.ComponentModel.Browsable(false)]
                        public int Count {
                                get {
                                        return this.Rows.Count;
                                }
                        }
                        
                        /// <summary>
                        /// Casts the base row to the typed row. An index outside the collection
                        /// throws from Rows.
                        /// </summary>
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public RTNPARAMRow this[int index] {
                                get {
                                        return ((RTNPARAMRow)(this.Rows[index]));
                                }
                        }

                        /// <summary>
                        /// Plain flag with no side effect when set. It is read only at the start of
                        /// the two column-change overrides.
                        /// </summary>
                        public bool SuspendValidation {
                                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                                get {
                                        return _suspendValidation;
                                }
                                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                                set {
                                        _suspendValidation = value;
                                }
                        }

                        /// <summary>
                        /// Per-column events, raised in pairs: the Changing event before the value
                        /// is stored and the Changed event after it.
                        /// </summary>
                        public event RTNPARAMDataTable.PARMNAMEChangeEventHandler PARMNAMEChanging;
                        
                        public event RTNPARAMDataTable.PARMNAMEChangeEventHandler PARMNAMEChanged;

                        public event RTNPARAMDataTable.TYPEChangeEventHandler TYPEChanging;
                        
                        public event RTNPARAMDataTable.TYPEChangeEventHandler TYPEChanged;

                        public event RTNPARAMDataTable.DIRECTIONChangeEventHandler DIRECTIONChanging;
                        
                        public event RTNPARAMDataTable.DIRECTIONChangeEventHandler DIRECTIONChanged;

                        public event RTNPARAMDataTable.VALUEChangeEventHandler VALUEChanging;
                        
                        public event RTNPARAMDataTable.VALUEChangeEventHandler VALUEChanged;

                        /// <summary>
                        /// Row-level events raised for any row action. SuspendValidation does not
                        /// affect them.
                        /// </summary>
                        public event RTNPARAMRowChangeEventHandler RTNPARAMRowChanged;
                        
                        public event RTNPARAMRowChangeEventHandler RTNPARAMRowChanging;
                        
                        public event RTNPARAMRowChangeEventHandler RTNPARAMRowDeleted;
                        
                        public event RTNPARAMRowChangeEventHandler RTNPARAMRowDeleting;
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        protected override void OnColumnChanging(DataColumnChangeEventArgs e) {
                                base.OnColumnChanging(e);
                                if ((this.SuspendValidation == true))
                                        return;

                                if ((e.Column.ColumnName == "PARMNAME"))
                                {
                                        if ((this.PARMNAMEChanging != null)) {
                                                // Handlers receive a wrapper whose ProposedValue
                                                // setter writes back into the same arguments, so a
                                                // Changing handler can replace the value before it
                                                // is stored.
                                                this.PARMNAMEChanging(this, new RTNPARAMDataTable.PARMNAMEChangeEventArg(e));
                                        }
                                }
                                if ((e.Column.ColumnName == "TYPE"))
                                {
                                        if ((this.TYPEChanging != null)) {
                                                this.TYPEChanging(this, new RTNPARAMDataTable.TYPEChangeEventArg(e));
                                        }
                                }
                                if ((e.Column.ColumnName == "DIRECTION"))
                                {
                                        if ((this.DIRECTIONChanging != null)) {
                                                this.DIRECTIONChanging(this, new RTNPARAMDataTable.DIRECTIONChangeEventArg(e));
                                        }
                                }
                                if ((e.Column.ColumnName == "VALUE"))
                                {
                                        if ((this.VALUEChanging != null)) {
                                                this.VALUEChanging(this, new RTNPARAMDataTable.VALUEChangeEventArg(e));
                                        }
                                }
                        }
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        protected override void OnColumnChanged(DataColumnChangeEventArgs e) {
                                base.OnColumnChanged(e);
                                if ((this.SuspendValidation == true))
                                        return;

                                if ((e.Column.ColumnName == "PARMNAME"))
                                {
                                        if ((this.PARMNAMEChanged != null)) {
                                                this.PARMNAMEChanged(this, new RTNPARAMDataTable.PARMNAMEChangeEventArg(e));
                                        }
                                }
                                if ((e.Column.ColumnName == "TYPE"))
                                {
                                        if ((this.TYPEChanged != null)) {
                                                this.TYPEChanged(this, new RTNPARAMDataTable.TYPEChangeEventArg(e));
                                        }
                                }
                                if ((e.Column.ColumnName == "DIRECTION"))
                                {
                                        if ((this.DIRECTIONChanged != null)) {
                                                this.DIRECTIONChanged(this, new RTNPARAMDataTable.DIRECTIONChangeEventArg(e));
                                        }
                                }
                                if ((e.Column.ColumnName == "VALUE"))
                                {
                                        if ((this.VALUEChanged != null)) {
                                                this.VALUEChanged(this, new RTNPARAMDataTable.VALUEChangeEventArg(e));
                                        }
                                }
                        }

                        /// <summary>
                        /// Adds a row built elsewhere, normally from NewRTNPARAMRow. Rows.Add
                        /// rejects a row that already belongs to a table.
                        /// </summary>
                        public void AddRTNPARAMRow(RTNPARAMRow row) {
                                this.Rows.Add(row);
                        }
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public RTNPARAMRow AddRTNPARAMRow(string PARMNAME, string TYPE, string DIRECTION,
                                        string VALUE) {
                                RTNPARAMRow rowRTNPARAMRow = ((RTNPARAMRow)(this.NewRow()));
                                // Values are assigned by position, so this order must match the
                                // column order created in InitClass: PARMNAME, TYPE, DIRECTION,
                                // VALUE.
                                rowRTNPARAMRow.ItemArray = new object[] {
                                                PARMNAME,
                                                TYPE,
                                                DIRECTION,
                                                VALUE};
                                // Adding the row raises the row-changing and row-changed events
                                // with action Add.
                                this.Rows.Add(rowRTNPARAMRow);
                                return rowRTNPARAMRow;
                        }
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public global::System.Collections.IEnumerator GetEnumerator() {
                                return this.Rows.GetEnumerator();
                        }
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public override DataTable Clone() {
                                RTNPARAMDataTable cln = ((RTNPARAMDataTable)(base.Clone()));
                                cln.InitVars();
                                return cln;
                        }
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        protected override DataTable CreateInstance() {
                                return new RTNPARAMDataTable();
                        }
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        internal void InitVars() {
                                this.columnPARMNAME = base.Columns["PARMNAME"];
                                this.columnTYPE = base.Columns["TYPE"];
                                this.columnDIRECTION = base.Columns["DIRECTION"];
                                this.columnVALUE = base.Columns["VALUE"];
                        }
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        private void InitClass() {
                                this.columnPARMNAME = new DataColumn("PARMNAME", typeof(string), null, MappingType.Element);
                                this.columnPARMNAME.ExtendedProperties.Add("Generator_ChangedEventName", "PARMNAMEChanged");
                                this.columnPARMNAME.ExtendedProperties.Add("Generator_ChangingEventName", "PARMNAMEChanging");
                                this.columnPARMNAME.ExtendedProperties.Add("Generator_ColumnPropNameInRow", "PARMNAME");
                                this.columnPARMNAME.ExtendedProperties.Add("Generator_ColumnPropNameInTable", "PARMNAMEColumn");
                                this.columnPARMNAME.ExtendedProperties.Add("Generator_ColumnVarNameInTable", "columnPARMNAME");
                                this.columnPARMNAME.ExtendedProperties.Add("Generator_DelegateName", "PARMNAMEChangeEventHandler");
                                this.columnPARMNAME.ExtendedProperties.Add("Generator_EventArgName", "PARMNAMEChangeEventArg");
                                this.columnPARMNAME.ExtendedProperties.Add("User_ColumnName", "PARMNAME");
                                base.Columns.Add(this.columnPARMNAME);
                                this.columnTYPE = new DataColumn("TYPE", typeof(string), null, MappingType.Element);
                                this.columnTYPE.ExtendedProperties.Add("Generator_ChangedEventName", "TYPEChanged");
                                this.columnTYPE.ExtendedProperties.Add("Generator_ChangingEventName", "TYPEChanging");
                                this.columnTYPE.ExtendedProperties.Add("Generator_ColumnPropNameInRow", "TYPE");
                                this.columnTYPE.ExtendedProperties.Add("Generator_ColumnPropNameInTable", "TYPEColumn");
                                this.columnTYPE.ExtendedProperties.Add("Generator_ColumnVarNameInTable", "columnTYPE");
                                this.columnTYPE.ExtendedProperties.Add("Generator_DelegateName", "TYPEChangeEventHandler");
                                this.columnTYPE.ExtendedProperties.Add("Generator_EventArgName", "TYPEChangeEventArg");
                                this.columnTYPE.ExtendedProperties.Add("User_ColumnName", "TYPE");
                                base.Columns.Add(this.columnTYPE);
                                this.columnDIRECTION = new DataColumn("DIRECTION", typeof(string), null, MappingType.Element);
                                this.columnDIRECTION.ExtendedProperties.Add("Generator_ChangedEventName", "DIRECTIONChanged");
                                this.columnDIRECTION.ExtendedProperties.Add("Generator_ChangingEventName", "DIRECTIONChanging");
                                this.columnDIRECTION.ExtendedProperties.Add("Generator_ColumnPropNameInRow", "DIRECTION");
                                this.columnDIRECTION.ExtendedProperties.Add("Generator_ColumnPropNameInTable", "DIRECTIONColumn");
                                this.columnDIRECTION.ExtendedProperties.Add("Generator_ColumnVarNameInTable", "columnDIRECTION");
                                this.columnDIRECTION.ExtendedProperties.Add("Generator_DelegateName", "DIRECTIONChangeEventHandler");
                                this.columnDIRECTION.ExtendedProperties.Add("Generator_EventArgName", "DIRECTIONChangeEventArg");
                                this.columnDIRECTION.ExtendedProperties.Add("User_ColumnName", "DIRECTION");
                                base.Columns.Add(this.columnDIRECTION);

                                this.columnVALUE = new DataColumn("VALUE", typeof(string), null, MappingType.Element);
                                this.columnVALUE.ExtendedProperties.Add("Generator_ChangedEventName", "VALUEChanged");
                                this.columnVALUE.ExtendedProperties.Add("Generator_ChangingEventName", "VALUEChanging");
                                this.columnVALUE.ExtendedProperties.Add("Generator_ColumnPropNameInRow", "VALUE");
                                this.columnVALUE.ExtendedProperties.Add("Generator_ColumnPropNameInTable", "VALUEColumn");
                                this.columnVALUE.ExtendedProperties.Add("Generator_ColumnVarNameInTable", "columnVALUE");
                                this.columnVALUE.ExtendedProperties.Add("Generator_DelegateName", "VALUEChangeEventHandler");
                                this.columnVALUE.ExtendedProperties.Add("Generator_EventArgName", "VALUEChangeEventArg");
                                this.columnVALUE.ExtendedProperties.Add("User_ColumnName", "VALUE");
                                base.Columns.Add(this.columnVALUE);

                                // MaxLength -1 leaves each column without a length limit.
                                this.columnPARMNAME.MaxLength = -1;
                                this.columnTYPE.MaxLength = -1;
                                this.columnDIRECTION.MaxLength = -1;
                                this.columnVALUE.MaxLength = -1;

                                // Table-level extended properties. Like the column ones, they are
                                // stored with the table's metadata and are not read anywhere in
                                // this class.
                                this.ExtendedProperties.Add("Generator_RowClassName", "RTNPARAMRow");
                                this.ExtendedProperties.Add("Generator_RowEvArgName", "RTNPARAMRowChangeEvent");
                                this.ExtendedProperties.Add("Generator_RowEvHandlerName", "RTNPARAMRowChangeEventHandler");
                                this.ExtendedProperties.Add("Generator_SuspendValidationPropName", "SuspendValidation");
                                this.ExtendedProperties.Add("Generator_SuspendValidationVarName", "m_suspendValidation");
                                this.ExtendedProperties.Add("Generator_TableClassName", "RTNPARAMDataTable");
                                this.ExtendedProperties.Add("Generator_TablePropName", "RTNPARAM");
                                this.ExtendedProperties.Add("Generator_TableVarName", "tableRTNPARAM");
                                this.ExtendedProperties.Add("User_TableName", "RTNPARAM");
                        }
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public RTNPARAMRow NewRTNPARAMRow() {
                                return ((RTNPARAMRow)(this.NewRow()));
                        }

                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        protected override DataRow NewRowFromBuilder(DataRowBuilder builder) {
                                return new RTNPARAMRow(builder);
                        }
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        protected override global::System.Type GetRowType() {
                                return typeof(RTNPARAMRow);
                        }
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        protected override void OnRowChanged(DataRowChangeEventArgs e) {
                                base.OnRowChanged(e);
                                if ((this.RTNPARAMRowChanged != null)) {
                                        this.RTNPARAMRowChanged(this, new RTNPARAMRowChangeEvent(((RTNPARAMRow)(e.Row)), e.Action));
                                }
                        }
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        protected override void OnRowChanging(DataRowChangeEventArgs e) {
                                base.OnRowChanging(e);
                                if ((this.RTNPARAMRowChanging != null)) {
                                        this.RTNPARAMRowChanging(this, new RTNPARAMRowChangeEvent(((RTNPARAMRow)(e.Row)), e.Action));
                                }
                        }
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        protected override void OnRowDeleted(DataRowChangeEventArgs e) {
                                base.OnRowDeleted(e);
                                if ((this.RTNPARAMRowDeleted != null)) {
                                        this.RTNPARAMRowDeleted(this, new RTNPARAMRowChangeEvent(((RTNPARAMRow)(e.Row)), e.Action));
                                }
                        }
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        protected override void OnRowDeleting(DataRowChangeEventArgs e) {
                                base.OnRowDeleting(e);
                                if ((this.RTNPARAMRowDeleting != null)) {
                                        this.RTNPARAMRowDeleting(this, new RTNPARAMRowChangeEvent(((RTNPARAMRow)(e.Row)), e.Action));
                                }
                        }

                        /// <summary>
                        /// Rows.Remove takes the row out of the collection at once, rather than
                        /// marking it Deleted as DataRow.Delete does.
                        /// </summary>
                        public void RemoveRTNPARAMRow(RTNPARAMRow row) {
                                this.Rows.Remove(row);
                        }
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public static global::System.Xml.Schema.XmlSchemaComplexType GetTypedTableSchema(global::System.Xml.Schema.XmlSchemaSet xs) {
                                global::System.Xml.Schema.XmlSchemaComplexType type = new global::System.Xml.Schema.XmlSchemaComplexType();
                                global::System.Xml.Schema.XmlSchemaSequence sequence = new global::System.Xml.Schema.XmlSchemaSequence();
                                rtnParamDataSet ds = new rtnParamDataSet();
                                xs.Add(ds.GetSchemaSerializable());
                                global::System.Xml.Schema.XmlSchemaAny any1 = new global::System.Xml.Schema.XmlSchemaAny();
                                any1.Namespace = "http://www.w3.org/2001/XMLSchema";
                                any1.MinOccurs = new decimal(0);
                                any1.MaxOccurs = decimal.MaxValue;
                                any1.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                                sequence.Items.Add(any1);
                                global::System.Xml.Schema.XmlSchemaAny any2 = new global::System.Xml.Schema.XmlSchemaAny();
                                any2.Namespace = "urn:schemas-microsoft-com:xml-diffgram-v1";
                                // MinOccurs 1 makes the diffgram part required here, unlike the
                                // optional diffgram wildcard in the set-level schema.
                                any2.MinOccurs = new decimal(1);
                                any2.ProcessContents = global::System.Xml.Schema.XmlSchemaContentProcessing.Lax;
                                sequence.Items.Add(any2);
                                global::System.Xml.Schema.XmlSchemaAttribute attribute1 = new global::System.Xml.Schema.XmlSchemaAttribute();
                                attribute1.Name = "namespace";
                                attribute1.FixedValue = ds.Namespace;
                                type.Attributes.Add(attribute1);
                                global::System.Xml.Schema.XmlSchemaAttribute attribute2 = new global::System.Xml.Schema.XmlSchemaAttribute();
                                attribute2.Name = "tableTypeName";
                                attribute2.FixedValue = "RTNPARAMDataTable";
                                type.Attributes.Add(attribute2);
                                type.Particle = sequence;
                                return type;
                        }

                        /// <summary>
                        ///Column event argument class
                        ///</summary>
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public class PARMNAMEChangeEventArg : EventArgs {
                                /// <summary>
                                /// The wrapped framework arguments. The typed properties below read
                                /// from them, and the ProposedValue setter writes into them.
                                /// </summary>
                                private DataColumnChangeEventArgs eventArgs;
                                
                                public PARMNAMEChangeEventArg(DataColumnChangeEventArgs args) {
                                        this.eventArgs = args;
                                }
                                
                                /// <summary>
                                /// Row being changed, cast to the typed row, since this table
                                /// builds only RTNPARAMRow instances.
                                /// </summary>
                                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                                public RTNPARAMRow Row {
                                        get {
                                                return ((RTNPARAMRow)(this.eventArgs.Row));
                                        }
                                }
                                
                                /// <summary>
                                /// The column the change applies to. Because of the name check in
                                /// the dispatch, this is always the PARMNAME column.
                                /// </summary>
                                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                                public DataColumn PARMNAMEColumn {
                                        get {
                                                return this.eventArgs.Column;
                                        }
                                }
                                
                                /// <summary>
                                /// The getter casts to string, so a DBNull proposal, such as the
                                /// one SetPARMNAMENull makes, throws InvalidCastException here. The
                                /// setter replaces the value that will be stored.
                                /// </summary>
                                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                                public string ProposedValue {
                                        get {
                                                return ((string)(this.eventArgs.ProposedValue));
                                        }
                                        set {
                                                this.eventArgs.ProposedValue = value;
                                        }
                                }
                        }
                        
                        /// <summary>
                        /// Same wrapper as PARMNAMEChangeEventArg, used for changes to the TYPE
                        /// column.
                        /// </summary>
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public class TYPEChangeEventArg : EventArgs {
                                
                                private DataColumnChangeEventArgs eventArgs;
                                
                                public TYPEChangeEventArg(DataColumnChangeEventArgs args) {
                                        this.eventArgs = args;
                                }
                                
                                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                                public RTNPARAMRow Row {
                                        get {
                                                return ((RTNPARAMRow)(this.eventArgs.Row));
                                        }
                                }
                                
                                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                                public DataColumn TYPEColumn {
                                        get {
                                                return this.eventArgs.Column;
                                        }
                                }
                                
                                /// <summary>
                                /// Casts to string like the other wrappers. The setter writes the
                                /// replacement into the underlying arguments.
                                /// </summary>
                                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                                public string ProposedValue {
                                        get {
                                                return ((string)(this.eventArgs.ProposedValue));
                                        }
                                        set {
                                                this.eventArgs.ProposedValue = value;
                                        }
                                }
                        }

                        /// <summary>
                        /// Same wrapper as PARMNAMEChangeEventArg, used for changes to the
                        /// DIRECTION column.
                        /// </summary>
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public class DIRECTIONChangeEventArg : EventArgs {
                                
                                private DataColumnChangeEventArgs eventArgs;
                                
                                public DIRECTIONChangeEventArg(DataColumnChangeEventArgs args) {
                                        this.eventArgs = args;
                                }
                                
                                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                                public RTNPARAMRow Row {
                                        get {
                                                return ((RTNPARAMRow)(this.eventArgs.Row));
                                        }
                                }
                                
                                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                                public DataColumn DIRECTIONColumn {
                                        get {
                                                return this.eventArgs.Column;
                                        }
                                }
                                
                                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                                public string ProposedValue {
                                        get {
                                                return ((string)(this.eventArgs.ProposedValue));
                                        }
                                        set {
                                                this.eventArgs.ProposedValue = value;
                                        }
                                }
                        }
                        
                        /// <summary>
                        /// Same wrapper as PARMNAMEChangeEventArg, used for changes to the VALUE
                        /// column.
                        /// </summary>
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public class VALUEChangeEventArg : EventArgs {
                                
                                private DataColumnChangeEventArgs eventArgs;
                                
                                public VALUEChangeEventArg(DataColumnChangeEventArgs args) {
                                        this.eventArgs = args;
                                }
                                
                                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                                public RTNPARAMRow Row {
                                        get {
                                                return ((RTNPARAMRow)(this.eventArgs.Row));
                                        }
                                }
                                
                                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                                public DataColumn VALUEColumn {
                                        get {
                                                return this.eventArgs.Column;
                                        }
                                }
                                
                                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                                public string ProposedValue {
                                        get {
                                                return ((string)(this.eventArgs.ProposedValue));
                                        }
                                        set {
                                                this.eventArgs.ProposedValue = value;
                                        }
                                }
                        }

                        /// <summary>
                        /// Handler signatures for the per-column events. The sender is typed as the
                        /// table.
                        /// </summary>
                        public delegate void PARMNAMEChangeEventHandler(RTNPARAMDataTable sender, PARMNAMEChangeEventArg e);
                        
                        public delegate void TYPEChangeEventHandler(RTNPARAMDataTable sender, TYPEChangeEventArg e);
                        
                        public delegate void DIRECTIONChangeEventHandler(RTNPARAMDataTable sender, DIRECTIONChangeEventArg e);
                        
                        public delegate void VALUEChangeEventHandler(RTNPARAMDataTable sender, VALUEChangeEventArg e);
                }
                
                /// <summary>
                ///Represents strongly named DataRow class.
                ///</summary>
                public class RTNPARAMRow : DataRow {
                        /// <summary>
                        /// Owning table, cached once at construction so each property can reach the
                        /// column fields without looking them up by name.
                        /// </summary>
                        private RTNPARAMDataTable tableRTNPARAM;
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        internal RTNPARAMRow(DataRowBuilder rb) : base(rb) {
                                // Table has already been set by the base constructor from the
                                // builder, and the cast holds because only RTNPARAMDataTable
                                // creates these rows.
                                this.tableRTNPARAM = ((RTNPARAMDataTable)(this.Table));
                        }
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public string PARMNAME {
                                get {
                                        try {
                                                return ((string)(this[this.tableRTNPARAM.PARMNAMEColumn]));
                                        }
                                        catch (global::System.InvalidCastException e) {
                                                throw new global::System.Data.StrongTypingException("StrongTyping_CannotAccessDBNull", e);
                                        }
                                }
                                set {
                                        this[this.tableRTNPARAM.PARMNAMEColumn] = value;
                                }
                        }

                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public string TYPE {
                                get {
                                        try {
                                                return ((string)(this[this.tableRTNPARAM.TYPEColumn]));
                                        }
                                        catch (global::System.InvalidCastException e) {
                                                throw new global::System.Data.StrongTypingException("StrongTyping_CannotAccessDBNull", e);
                                        }
                                }
                                set {
                                        this[this.tableRTNPARAM.TYPEColumn] = value;
                                }
                        }

                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public string DIRECTION {
                                get {
                                        try {
                                                return ((string)(this[this.tableRTNPARAM.DIRECTIONColumn]));
                                        }
                                        catch (global::System.InvalidCastException e) {
                                                throw new global::System.Data.StrongTypingException("StrongTyping_CannotAccessDBNull", e);
                                        }
                                }
                                set {
                                        this[this.tableRTNPARAM.DIRECTIONColumn] = value;
                                }
                        }

                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public string VALUE {
                                get {
                                        try {
                                                return ((string)(this[this.tableRTNPARAM.VALUEColumn]));
                                        }
                                        catch (global::System.InvalidCastException e) {
                                                throw new global::System.Data.StrongTypingException("StrongTyping_CannotAccessDBNull", e);
                                        }
                                }
                                set {
                                        this[this.tableRTNPARAM.VALUEColumn] = value;
                                }
                        }

                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public bool IsPARMNAMENull() {
                                return this.IsNull(this.tableRTNPARAM.PARMNAMEColumn);
                        }

                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public void SetPARMNAMENull() {
                                this[this.tableRTNPARAM.PARMNAMEColumn] = global::System.Convert.DBNull;
                        }

                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public bool IsTYPENull() {
                                return this.IsNull(this.tableRTNPARAM.TYPEColumn);
                        }

                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public void SetTYPENull() {
                                this[this.tableRTNPARAM.TYPEColumn] = global::System.Convert.DBNull;
                        }

                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public bool IsDIRECTIONNull() {
                                return this.IsNull(this.tableRTNPARAM.DIRECTIONColumn);
                        }

                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public void SetDIRECTIONNull() {
                                this[this.tableRTNPARAM.DIRECTIONColumn] = global::System.Convert.DBNull;
                        }

                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public bool IsVALUENull() {
                                return this.IsNull(this.tableRTNPARAM.VALUEColumn);
                        }

                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public void SetVALUENull() {
                                this[this.tableRTNPARAM.VALUEColumn] = global::System.Convert.DBNull;
                        }
                }
                
                /// <summary>
                ///Row event argument class
                ///</summary>
                [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                public class RTNPARAMRowChangeEvent : EventArgs {
                        private RTNPARAMRow eventRow;
                        private DataRowAction eventAction;
                        public RTNPARAMRowChangeEvent(RTNPARAMRow row, DataRowAction action) {
                                this.eventRow = row;
                                this.eventAction = action;
                        }
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public RTNPARAMRow Row {
                                get {
                                        return this.eventRow;
                                }
                        }
                        
                        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
                        public DataRowAction Action {
                                get {
                                        return this.eventAction;
                                }
                        }
                }

                /// <summary>
                /// Handler signature shared by the four typed row events. The sender is the table
                /// that raised the event.
                /// </summary>
                public delegate void RTNPARAMRowChangeEventHandler(object sender, RTNPARAMRowChangeEvent e);
        }
}

#pragma warning restore 1591
