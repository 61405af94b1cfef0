/*
 * Describes database data types and maps type names to them. VSDataTypeInfo is a mutable holder
 * for one type: its DbType, its .NET Type, its name as a string, its size figures, and a set of
 * flags and defaults, all read and written through plain properties. TypeMappingList<T> is a
 * Dictionary keyed by string, and its four subclasses only fix the value type to VSDataTypeInfo,
 * DbType, String or Object. None of them adds members, so they behave exactly like Dictionary:
 * reading a missing key through the indexer throws, and adding a duplicate key throws.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace IBM.Data.Tools.Provider.Common
{
    // VSDataTypeInfo class.
    public class VSDataTypeInfo
    {
        #region Instance Members
        /// <summary>
        /// Only dbTypeInst and length receive values from the constructor. Every other field keeps
        /// its CLR default of 0, false or null until its property is set.
        /// </summary>
        private DbType dbTypeInst;
        private Type frameworkType;
        private string databaseTypeAsStr;
        private int length;
        private int precision;
        private int scale;
        private bool asciiBool;
        private bool clsidBool;
        /// <summary>
        /// This int backs the ClsidLength property, not Clsid, and nothing here links it to the
        /// Clsid flag.
        /// </summary>
        private int clsidTypeInst;
        private string defaultSchema;
        private bool ebcdicBool;
        private bool forbitBool;
        private bool formixedBool;
        private bool forsbcsBool;
        private bool nocharsubtype;
        private int unitInst;
        private string defaultValue;
        #endregion

        #region Instance Properties
        // Database Data Type
        public DbType DbTypeInst
        {
            get
            {
                return this.dbTypeInst;
            }
            // Setters store the value as given, with no range or consistency check, so a Scale
            // larger than Precision, for example, is accepted.
            set
            {
                this.dbTypeInst = value;
            }
        }

        // Framework Data Type
        public Type FrameworkType
        {
            get
            {
                return this.frameworkType;
            }
            set
            {
                this.frameworkType = value;
            }
        }

        public string DatabaseTypeAsStr
        {
            get
            {
                return databaseTypeAsStr;
            }
            set
            {
                this.databaseTypeAsStr = value;
            }
        }

        /// <summary>
        /// Length is also set by the constructor, and assigning it here overwrites that value.
        /// </summary>
        public int Length
        {
            get
            {
                return this.length;
            }
            set
            {
                this.length = value;
            }
        }

        public int Precision
        {
            get
            {
                return this.precision;
            }
            set
            {
                this.precision = value;
            }
        }

        public int Scale
        {
            get
            {
                return this.scale;
            }
            set
            {
                this.scale = value;
            }
        }

        public bool ASCIISchema
        {
            get
            {
                return this.asciiBool;
            }
            set
            {
                this.asciiBool = value;
            }
        }

        public bool Clsid
        {
            get
            {
                return this.clsidBool;
            }
            set
            {
                this.clsidBool = value;
            }
        }

        /// <summary>
        /// ClsidLength is backed by clsidTypeInst, so the property and field names differ.
        /// </summary>
        public int ClsidLength
        {
            get
            {
                return this.clsidTypeInst;
            }
            set
            {
                this.clsidTypeInst = value;
            }
        }

        public string DefaultSchema
        {
            get
            {
                return this.defaultSchema;
            }
            set
            {
                this.defaultSchema = value;
            }
        }

        public bool EBCDICSchema
        {
            get
            {
                return ebcdicBool;
            }
            set
            {
                this.ebcdicBool = value;
            }
        }

        public bool ForBitData
        {
            get
            {
                return forbitBool;
            }
            set
            {
                this.forbitBool = value;
            }
        }

        public bool ForMixedData
        {
            get
            {
                return this.formixedBool;
            }
            set
            {
                this.formixedBool = value;
            }
        }

        public bool ForSBCSData
        {
            get
            {
                return this.forsbcsBool;
            }
            set
            {
                this.forsbcsBool = value;
            }
        }

        public bool NoCharSubType
        {
            get
            {
                return nocharsubtype;
            }
            set
            {
                this.nocharsubtype = value;
            }
        }

        /// <summary>
        /// Unit is backed by unitInst as a plain int, and nothing here restricts its range.
        /// </summary>
        public int Unit
        {
            get
            {
                return this.unitInst;
            }
            set
            {
                this.unitInst = value;
            }
        }

        /// <summary>
        /// DefaultValue stays null until it is set, because the constructor does not assign it.
        /// </summary>
        public string DefaultValue
        {
            get
            {
                return this.defaultValue;
            }
            set
            {
                this.defaultValue = value;
            }
        }
        #endregion

        #region Constructors
        // Constructor for VSDataTypeInfo
        public VSDataTypeInfo(DbType dbType, int length)
        {
            // For example, new VSDataTypeInfo(DbType.String, 254) yields DbTypeInst String and
            // Length 254, with Precision and Scale 0, FrameworkType and DatabaseTypeAsStr null,
            // and every flag false.
            this.dbTypeInst = dbType;
            this.length = length;
        }
        #endregion
    }

    #region TypeMappingList Class Definition
    /// <summary>
    /// Uses Dictionary's parameterless constructor, so keys are matched with the default string
    /// comparer, which is ordinal and case-sensitive: a map holding "INTEGER" does not find
    /// "integer", and a null key throws ArgumentNullException. The
    /// ListOfDatabaseTypeToFrameworkType subclass holds framework types as strings, unlike the
    /// FrameworkType property of VSDataTypeInfo, which holds a Type.
    /// </summary>
    public class TypeMappingList<T> : Dictionary<string, T>
    {
        #region Constructors
        // Constructor for TypeMappingList
        public TypeMappingList()
        {
        }
        #endregion
    }

    // This class stores DatabaseType, Maximum Length and Maximum Scale.
    public class ListOfDataTypeInfo : TypeMappingList<VSDataTypeInfo>
    {
        #region Constructors
        // Constructor for ListOfDataTypeInfos
        public ListOfDataTypeInfo()
        {
        }
        #endregion
    }

    // This class stores DatabaseType and DbType.
    public class ListOfDatabaseTypeToDbType : TypeMappingList<DbType>
    {
        #region Constructors
        // Constructor for ListOfDatabaseTypeToDbType
        public ListOfDatabaseTypeToDbType()
        {
        }
        #endregion
    }

    // This class stores DatbaseType and FrameworkType.
    public class ListOfDatabaseTypeToFrameworkType : TypeMappingList<String>
    {
        #region Constructors
        // Constructor for ListOfDatabaseTypeToFrameworkType
        public ListOfDatabaseTypeToFrameworkType()
        {
        }
        #endregion
    }

    // This class stores DatabaseType and DbType as Object
    public class ListOfDatabaseTypeToDbTypeAsObject : TypeMappingList<Object>
    {
        #region Constructors
        // Constructor for ListOfDatabaseTypeToDbTypeAsObject
        public ListOfDatabaseTypeToDbTypeAsObject()
        {
        }
        #endregion
    }
    #endregion
}
