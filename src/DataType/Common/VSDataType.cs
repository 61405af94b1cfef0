/*
 * Holds the SQL type names, size limits, default lengths and default literal values for DB2 and
 * Informix IDS columns, along with a base type that describes one column data type. Each static
 * lookup method forwards to the shared instance in m_utility and calls its virtual
 * underscore-prefixed counterpart; in this class those return fixed fallbacks such as VARCHAR,
 * "string" or null. Instance properties and methods are virtual hooks whose base versions ignore
 * assigned values and return constants, so real behaviour comes from overrides. An instance may
 * carry a VSConnection, given through the constructor or VsConnInst, and raises OnMaxErrorLength
 * only to its own subscribers.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data.Common;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Common.EventArgs;

namespace IBM.Data.Tools.DataType.Common 
{ 
	/// <summary>
	/// Every field here is public static and not readonly, so any caller can reassign it. Static
	/// initializers run in textual order, which is why SQL_DEFAULT_TYPE can read SQL_TYPE_VARCHAR.
	/// DBTYPE_LIST copies the 22 string values once, when the type initializes, so reassigning a
	/// name field later does not change the list. The list leaves out the spelling variants (INT,
	/// CHAR, DEC, TIMESTMP, CHARACTER VARYING) and every Informix name.
	/// </summary>
	public class VSDataType
	{
		/* DB2 data types start here.... */
		public static string SQL_TYPE_BIGINT =                     "BIGINT";
		public static string SQL_TYPE_INTEGER =                    "INTEGER";			//32 bits
		/// <summary>
		/// Separate spelling from INTEGER; only INTEGER appears in DBTYPE_LIST.
		/// </summary>
		public static string SQL_TYPE_INT =                        "INT";
		public static string SQL_TYPE_REAL =                       "REAL";
		public static string SQL_TYPE_DATE =                       "DATE";
		/// <summary>
		/// Holds "SMALLINT" even though the field name reads SMALLINIT; the list refers to it by
		/// this field name.
		/// </summary>
		public static string SQL_TYPE_SMALLINIT =                  "SMALLINT";
		public static string SQL_TYPE_DOUBLE =                     "DOUBLE";
		public static string SQL_TYPE_DOUBLE_PRECISION =           "DOUBLE PRECISION";
		public static string SQL_TYPE_TIME =                       "TIME";
		public static string SQL_TYPE_TIMESTAMP =                  "TIMESTAMP";
		public static string SQL_TYPE_TIMESTMP =                   "TIMESTMP";			//synonym of timestamp
		public static string SQL_TYPE_TIMESTAMP_WITH_TIMEZONE =    "TIMESTAMP WITH TIME ZONE";
		public static string SQL_TYPE_BLOB =	                   "BLOB";				//Maximum is 2GB (less 1 byte)
		public static string SQL_TYPE_CLOB =                       "CLOB";				//Maximum is 2GB (less 1 byte)
		public static string SQL_TYPE_DBCLOB =                     "DBCLOB";			//Maximum is 1GB (less 2 bytes)
		public static string SQL_TYPE_CHARACTER =				   "CHARACTER";	
		public static string SQL_TYPE_CHAR =				       "CHAR";	
		public static string SQL_TYPE_VARCHAR =				       "VARCHAR";		
		public static string SQL_TYPE_CHAR_VARYING =               "CHARACTER VARYING";			
		/// <summary>
		/// A second spelling of the varying-character name besides SQL_TYPE_CHAR_VARYING; neither
		/// is in DBTYPE_LIST.
		/// </summary>
		public static string SQL_TYPE_CHAR2_VARYING =              "CHAR VARYING";
		public static string SQL_TYPE_GRAPHIC =                    "GRAPHIC";			
		public static string SQL_TYPE_VARGRAPHIC =                 "VARGRAPHIC";
		public static string SQL_TYPE_FLOAT =                      "FLOAT";
		public static string SQL_TYPE_DECIMAL =                    "DECIMAL";
		public static string SQL_TYPE_DEC =                        "DEC";				//same as decimal
		public static string SQL_TYPE_ROWID =                      "ROWID";
		public static string SQL_TYPE_IDENTITY =                   "IDENTITY";
		public static string SQL_TYPE_BINARY =                     "BINARY";	
		public static string SQL_TYPE_VARBINARY =                  "VARBINARY";	
		public static string SQL_TYPE_LONGVARGRAPHIC =             "LONG VARGRAPHIC";	
		public static string SQL_TYPE_LONGVARCHAR =                "LONG VARCHAR";	
		public static string SQL_TYPE_LONGVARCHAR_NOSPACE =        "LONGVARCHAR";		//Hidden Type
		public static string SQL_TYPE_LONGVARBINARY =              "LONGVARBINARY";	
		public static string SQL_TYPE_LONGBINARY =                 "LONGBINARY";
		public static string SQL_TYPE_NUMERIC =                    "NUMERIC";
		public static string SQL_TYPE_DATALINK =                   "DATALINK";	
        public static string SQL_TYPE_DECFLOAT =                   "DECFLOAT";
        public static string SQL_TYPE_BINARYXML =                  "BINARYXML";
        /// <summary>
        /// The last name in the DB2 group; none from DECFLOAT onward appears in DBTYPE_LIST.
        /// </summary>
        public static string SQL_TYPE_DYNARRAY =                   "DYNARRAY";

        /* Informix IDS data types start here..... */
        public static string SQL_TYPE_XML =                        "XML";
        public static string SQL_TYPE_CURSOR =                     "CURSOR";
        public static string SQL_TYPE_LVARCHAR =                   "LVARCHAR";
        public static string SQL_TYPE_TEXT =                       "TEXT";
        public static string SQL_TYPE_INT8 =                       "INT8";
        public static string SQL_TYPE_SMALLFLOAT =                 "SMALLFLOAT";
        public static string SQL_TYPE_MONEY =                      "MONEY";
        public static string SQL_TYPE_BYTE =                       "BYTE";
        public static string SQL_TYPE_DATETIME =                   "DATETIME";
        /// <summary>
        /// The SERIAL, SERIAL8 and BIGSERIAL names pair with the StartIndexForSerial hook further
        /// down.
        /// </summary>
        public static string SQL_TYPE_SERIAL =                     "SERIAL";
        public static string SQL_TYPE_SERIAL8 =                    "SERIAL8";
        public static string SQL_TYPE_BIGSERIAL =                  "BIGSERIAL";
        public static string SQL_TYPE_NCHAR =                      "NCHAR";
        public static string SQL_TYPE_NVARCHAR =                   "NVARCHAR";
        public static string SQL_TYPE_INTERVAL =                   "INTERVAL";
        public static string SQL_TYPE_BOOLEAN =                    "BOOLEAN";

		/* Special DB2 data types start here..... */
		public static string SQL_TYPE_SPECIAL_USER_DEFINED =       "SPECIAL_USER_DEFINED_DTYPE";

		//Array of supported DB2 data types...
		public static string [] DBTYPE_LIST = new string [] {   SQL_TYPE_BIGINT, 
																SQL_TYPE_INTEGER, 
																SQL_TYPE_REAL, 
																SQL_TYPE_DATE, 
																SQL_TYPE_SMALLINIT, 
																SQL_TYPE_DOUBLE, 
																SQL_TYPE_TIME, 
																SQL_TYPE_TIMESTAMP, 
                                                                SQL_TYPE_TIMESTAMP_WITH_TIMEZONE,
																SQL_TYPE_BLOB, 
																SQL_TYPE_CLOB, 
																SQL_TYPE_DBCLOB, 
																SQL_TYPE_CHARACTER,
																SQL_TYPE_VARCHAR,
                                                                SQL_TYPE_GRAPHIC,
                                                                SQL_TYPE_VARGRAPHIC,
                                                                SQL_TYPE_FLOAT, 
																SQL_TYPE_DECIMAL, 
																SQL_TYPE_ROWID, 
																SQL_TYPE_IDENTITY, 
                                                                SQL_TYPE_LONGVARCHAR,
                                                                SQL_TYPE_LONGVARGRAPHIC
		                                                      };	

		//Size Unit....			
		public static string   SQL_UNIT_BYTES   = "bytes";
		/// <summary>
		/// The unit words are lowercase, and the BLOB, CLOB and DBCLOB unit defaults all point at
		/// SQL_UNIT_BYTES.
		/// </summary>
		public static string   SQL_UNIT_KILOBYTES   = "kilobytes";
		public static string   SQL_UNIT_GIGABYTES   = "gigabytes";
		public static string   SQL_UNIT_MEGABYTES   = "megabytes";

		/*================ Default Values Start Here ==================*/
		public static string   SQL_DEFAULT_TYPE                 = SQL_TYPE_VARCHAR;
	 
		public static int      SQL_NOT_APPLICABLE               = -1; //to indicate that parameter is need not be bound
		/// <summary>
		/// Equals int.MaxValue, which is also the value of MAX_CLOB_LENGTH.
		/// </summary>
		public static int      MAX_BLOB_LENGTH                  = 2147483647;
		/// <summary>
		/// About half of MAX_BLOB_LENGTH: 2147483647 / 2 rounds down to 1073741823.
		/// </summary>
		public static int      MAX_DBCLOB_LENGTH                = 1073741823;
		public static int      MAX_CLOB_LENGTH                  = 2147483647;
		public static int      MAX_LONGVARCHAR_LENGTH           = 32700;
		public static int      MAX_LONGVARGRAPHIC_LENGTH        = 32672;
		public static int      SQL_DEFAULT_GRAPHIC_LENGTH       = 127; 
		public static int      SQL_DEFAULT_VARGRAPHIC_LENGTH    = 2000; 
		public static int      SQL_DEFAULT_DATALINK_LENGTH      = 200; 

		/// <summary>
		/// Precision 5 with scale 0 gives a default DECIMAL with five integer digits and no
		/// fraction digits.
		/// </summary>
		public static int      SQL_DEFAULT_DECIMAL_PRECISION    = 5;
		public static int      SQL_DEFAULT_DECIMAL_SCALE        = 0;
		public static int      SQL_DEFAULT_FLOAT_PRECISION      = 5;
		/// <summary>
		/// Matches MAX_DECFLOAT_PRECISION, so the DECFLOAT default is already the maximum.
		/// </summary>
		public static int      SQL_DEFAULT_DECFLOAT_PRECISION   = 34; 
		public static int      SQL_DEFAULT_VARBINARY_LENGTH     = 1; 
		public static int      SQL_DEFAULT_BLOB_LENGTH          = 4000; 
		public static string   SQL_DEFAULT_BLOB_UNIT            = SQL_UNIT_BYTES; 
		public static int      SQL_DEFAULT_CLOB_LENGTH          = 4000; 
		public static string   SQL_DEFAULT_CLOB_UNIT            = SQL_UNIT_BYTES; 
		public static int      SQL_DEFAULT_DBCLOB_LENGTH        = 10000; 
		public static string   SQL_DEFAULT_DBCLOB_UNIT          = SQL_UNIT_BYTES; 
		public static int      SQL_DEFAULT_LONGVARCHAR_LENGTH   = 4000; 
		public static int      SQL_DEFAULT_LONGVARGRAPHIC_LENGTH= 2000; 

		/// <summary>
		/// These fixed-size lengths are byte counts tied to each type and sit beside the
		/// user-settable string lengths.
		/// </summary>
		public static int      SQL_DEFAULT_INTEGER_LENGTH       = 4; 
		public static int      SQL_DEFAULT_SMALLINT_LENGTH      = 2; 
		public static int      SQL_DEFAULT_BIGINT_LENGTH        = 8; 
		public static int      SQL_DEFAULT_DATE_LENGTH          = 4; 
		public static int      SQL_DEFAULT_DOUBLE_LENGTH        = 8; 
		public static int      SQL_DEFAULT_REAL_LENGTH          = 4; 
		public static int      SQL_DEFAULT_TIME_LENGTH          = 3; 
		public static int      SQL_DEFAULT_TIMESTAMP_LENGTH     = 10; 
        public static int      SQL_DEFAULT_TIMESTAMP_WITH_TIMEZONE_LENGTH  = 12; 
		public static int      SQL_DEFAULT_ROWID_LENGTH         = 40; 
		/// <summary>
		/// Repeats the value of MAX_LONGVARCHAR_LENGTH but is a separate field from
		/// SQL_DEFAULT_LONGVARCHAR_LENGTH (4000).
		/// </summary>
		public static int      SQL_DEFAULT_LONG_VARCHAR_LENGTH  = 32700; 

		/// <summary>
		/// Default values are SQL literal text with the quotes included: "' '" yields a one-space
		/// quoted string, while "NULL" is left unquoted so it reads as the keyword.
		/// </summary>
		public static string   SQL_DEFAULT_VALUE_VARCHAR        = "' '"; 
		public static string   SQL_DEFAULT_BLOB_VALUE           = "NULL"; 
		public static string   SQL_DEFAULT_VALUE_CHARACTER      = "NULL"; 
		public static string   SQL_DEFAULT_VALUE_ROWID          = "NULL"; 
		public static string   SQL_DEFAULT_VALUE_CLOB           = "' '"; 
		public static string   SQL_DEFAULT_VALUE_LONGVARCHAR    = "' '"; 
		public static string   SQL_DEFAULT_VALUE_GRAPHIC        = "' '"; 
		public static string   SQL_DEFAULT_VALUE_VARGRAPHIC     = "' '"; 
		public static string   SQL_DEFAULT_VALUE_DBCLOB         = "' '"; 
		/// <summary>
		/// Note the two BLOB defaults: SQL_DEFAULT_BLOB_VALUE is NULL, while this one is a quoted
		/// space.
		/// </summary>
		public static string   SQL_DEFAULT_VALUE_BLOB           = "' '"; 
		/// <summary>
		/// Numeric defaults carry no quotes, so they are emitted as bare numbers.
		/// </summary>
		public static string   SQL_DEFAULT_VALUE_DECIMAL        = "0.0"; 
		public static string   SQL_DEFAULT_VALUE_IDENTITY       = "0"; 
		public static string   SQL_DEFAULT_VALUE_INTEGER        = "0"; 
		public static string   SQL_DEFAULT_VALUE_BIGINIT        = "0"; 
		public static string   SQL_DEFAULT_VALUE_SMALLINIT      = "0"; 
		public static string   SQL_DEFAULT_VALUE_REAL           = "0"; 
		public static string   SQL_DEFAULT_VALUE_DOUBLE         = "0"; 
		public static string   SQL_DEFAULT_VALUE_FLOAT          = "0"; 
		public static string   SQL_DEFAULT_VALUE_DECFLOAT       = "0"; 
		/// <summary>
		/// Computed once, when the type initializes, so every later use sees the day the class was
		/// first touched. The hyphens in the format are literal characters.
		/// </summary>
		public static string   SQL_DEFAULT_VALUE_DATE           = "'" + DateTime.Today.ToString("yyyy-MM-dd",System.Globalization.DateTimeFormatInfo.CurrentInfo) + "'"; 
		/// <summary>
		/// In a .NET custom format the ':' character is the time-separator placeholder, so with
		/// CurrentInfo the output uses the current culture's time separator, not necessarily a
		/// colon.
		/// </summary>
		public static string   SQL_DEFAULT_VALUE_TIME           = "'" + DateTime.Now.ToString("HH:mm:ss",System.Globalization.DateTimeFormatInfo.CurrentInfo) + "'"; 
		/// <summary>
		/// Hyphens and dots are literal here, and ffffff gives six fraction digits. The value is
		/// also fixed at load time, not at each use.
		/// </summary>
		public static string   SQL_DEFAULT_VALUE_TIMESTAMP      = "'" + DateTime.Now.ToString("yyyy-MM-dd-HH.mm.ss.ffffff",System.Globalization.DateTimeFormatInfo.CurrentInfo) + "'"; 
		public static string   SQL_DEFAULT_VALUE_TIMESTMP       = "'" + DateTime.Now.ToString("yyyy-MM-dd-HH.mm.ss.ffffff",System.Globalization.DateTimeFormatInfo.CurrentInfo) + "'"; 
		/// <summary>
		/// Same pattern as the plain timestamp, with zzz appending the local UTC offset.
		/// </summary>
		public static string   SQL_DEFAULT_VALUE_TIMESTAMP_WITH_TIMEZONE	= "'" + DateTime.Now.ToString("yyyy-MM-dd-HH.mm.ss.ffffffzzz",System.Globalization.DateTimeFormatInfo.CurrentInfo) + "'";

        //Informix IDS defaults
        public static int      SQL_DEFAULT_VARCHAR_LENGTH       {
			// The setter stores into the private backing field with no range check against
			// MAX_VARCHAR_LENGTH or MAX_IDS_VARCHAR_LENGTH.
			set {
				SQL_DEFAULT_VARCHAR_LENGTH_INTERNAL = value;
			}
			get {
				return SQL_DEFAULT_VARCHAR_LENGTH_INTERNAL;
			}
		}
		/// <summary>
		/// Starts at 256; any code that assigns SQL_DEFAULT_VARCHAR_LENGTH changes it for every
		/// later reader in the process.
		/// </summary>
		private static int SQL_DEFAULT_VARCHAR_LENGTH_INTERNAL  = 256;
		/// <summary>
		/// Works like SQL_DEFAULT_VARCHAR_LENGTH: a static property over a private field that
		/// anyone can overwrite.
		/// </summary>
		public static int      SQL_DEFAULT_CHARACTER_LENGTH {
			set {
				SQL_DEFAULT_CHARACTER_LENGTH_INTERNAL = value;
			}
			get {
				return SQL_DEFAULT_CHARACTER_LENGTH_INTERNAL;
			}
		}
		/// <summary>
		/// Its starting value, 254, equals MAX_CHARACTER_LENGTH.
		/// </summary>
		private static int SQL_DEFAULT_CHARACTER_LENGTH_INTERNAL  = 254;
		
		/// <summary>
		/// Both FOR BIT DATA defaults start as false.
		/// </summary>
		public static bool     SQL_DEFAULT_FORBITDATA_VARCHAR   = false; 
		public static bool     SQL_DEFAULT_FORBITDATA_CHAR      = false; 

		//MAX LENGTHS....
		public static int      MAX_CHARACTER_LENGTH             = 254; 
		/// <summary>
		/// These maximums are plain ints; nothing in this class checks values against them, because
		/// the base ValidateLength always returns false.
		/// </summary>
		public static int      MAX_VARCHAR_LENGTH               = 32762; 
		public static int      MAX_GRAPHIC_LENGTH               = 127; 
		public static int      MAX_VARGRAPHIC_LENGTH            = 16336; 
		public static int      MAX_DECIMAL_PRECISION            = 31;
		public static int      MAX_DECIMAL_SCALE                = 31;
		public static int      MAX_FLOAT_PRECISION              = 53;
		public static int      MAX_DECFLOAT_PRECISION           = 34; 
		public static int      MAX_VARBINARY_LENGTH             = 32704; 
		//EBCDIC COMPATIBILITY 
		public static string   ENCODING_EBCDIC                  = "EBCDIC" ;
		public static string   ENCODING_ASCII                   = "ASCII" ;
		/// <summary>
		/// The loadString calls run inside the static initializer. If one throws, the runtime wraps
		/// the error in a TypeInitializationException, and every static member of VSDataType
		/// becomes unusable.
		/// </summary>
		public static string   ENCODING_DEFAULT                 = CNLS.loadString("ENCODING_DEFAULT");
		public static string   CHAR_FOR_BIT_DATA                = CNLS.loadString("CHAR_FOR_BIT_DATA"); 
		public static string   CHAR_FOR_MIXED_DATA              = CNLS.loadString("CHAR_FOR_MIXED_DATA"); 
		public static string   CHAR_FOR_SBCS_DATA               = CNLS.loadString("CHAR_FOR_SBCS_DATA"); 
		public static string   CHAR_NO_SUBTYPE                  = CNLS.loadString("CHAR_NO_SUBTYPE"); 
		
		/// <summary>
		/// CCSID lengths are bounded by MIN_CCSID_LENGTH (37) and MAX_CCSID_LENGTH (62244).
		/// </summary>
		public static string   CCSID_CHAR_SUBTYPE               = "CCSID"; 
		public static int      MAX_CCSID_LENGTH                 = 62244; 
		public static int      MIN_CCSID_LENGTH                 = 37; 

		//Informix IDS startSWIndicator....
		public static int      RESERVE_IDS_NVARCHAR_DEFAULT     = 0;
		/// <summary>
		/// Uses the same format as the DB2 timestamp default and is likewise captured once at load
		/// time.
		/// </summary>
		public static string   SQL_DEFAULT_IDS_VALUE_DATETIME   = "'" + DateTime.Now.ToString("yyyy-MM-dd-HH.mm.ss.ffffff",System.Globalization.DateTimeFormatInfo.CurrentInfo) + "'"; 
		public static 	int    SQL_DEFAULT_IDS_VALUE_LVARCHAR   = 0; 
		/// <summary>
		/// The Informix CHARACTER maximum is larger than the VARCHAR maximum on the next line.
		/// </summary>
		public static int      MAX_IDS_CHARACTER_LENGTH         = 32672; 
		public static int      MAX_IDS_VARCHAR_LENGTH           = 255; 
		//Informix IDS endSWIndicator....

		//================ Default Values End Here ==================

		//MAKE SOME FUNCS VIRTUAL...FOR COMPATIBILITY

		//** EVENT HANDLERS **//
		public delegate bool IBMDB2DTypeEventHandler(object sender, IBMVSNetEventArgs arg); 

		/// <summary>
		/// This is an instance event, so handlers attached to one object never fire for a different
		/// instance, including the shared m_utility.
		/// </summary>
		public event IBMDB2DTypeEventHandler OnMaxErrorLength;
		//** EVENT HANDLERS END **//		

		protected static VSDataType m_utility = new VSDataType();	

		/// <summary>
		/// Stays null when the parameterless or string constructor is used, until VsConnInst is
		/// assigned.
		/// </summary>
		private VSConnection p_vsConn;

		//input param without any data.....
		public VSDataType() 
		{
		}

		//input is the connection...
		public VSDataType(VSConnection vsConn) 
		{
			// Only this constructor stores state; the other two leave every field at its default.
			p_vsConn = vsConn;
		}

		//To be implemented by the child classes...
		public VSDataType(string type)
		{
		}

		//** FACTORY PATTERN METHODS **// 
		public static bool AreTypesTheSame(VSDataType type1, VSDataType type2)
		{
			// Every static facade follows this pattern: it calls the virtual method on m_utility.
			// m_utility is protected static, so a derived class can replace it, and the
			// replacement's overrides then serve every static call. With the base instance this
			// returns true for any pair, null included.
			return m_utility._AreTypesTheSame(type1, type2);
		}

		public virtual bool _AreTypesTheSame(VSDataType type1, VSDataType type2)
		{
			return true;
		}

		public static VSDataType ClassFactory(string type)
		{
			// On the base instance this gives a fresh VSDataType whose string constructor ignores
			// the name, so the result has all-default properties and no connection.
			return m_utility._ClassFactory(type);
		}

		public virtual VSDataType _ClassFactory(string type) 
		{
			return new VSDataType(type);
		}

        public static System.Type GetVSSystemEquivDataType(string type)
		{
			return m_utility._GetVSSystemEquivDataType(type);
		}

		public virtual System.Type _GetVSSystemEquivDataType(string type) 
		{
			// The base mapping treats every name as System.String, including numeric and date
			// names.
			return typeof(System.String);
		}
		//** END OF FACTORY PATTERN METHODS **//

	   public static bool CheckForBitDataExistence(System.Xml.XmlNode dNode)
		{
			return m_utility._CheckForBitDataExistence(dNode);
		}

		public virtual bool _CheckForBitDataExistence(System.Xml.XmlNode dNode)
		{
			// The base version never reads the node and always reports that no bit data is
			// present.
			return false;
		}

		public static bool IsValidCLRDataType(string type)
		{
			return m_utility._IsValidCLRDataType(type);
		}

		public virtual bool _IsValidCLRDataType(string type)
		{
			// Accepts any string, null and empty included.
			return true;
		}

		public static SortedList DotNetClassFactory(EnvDTE.vsCMTypeRef type, out string typeName)
		{
			return m_utility._DotNetClassFactory(type, out typeName);
		}

		public virtual SortedList _DotNetClassFactory(EnvDTE.vsCMTypeRef type, out string typeName)
		{
			// An out parameter must be assigned before return, so the base sets it to null along
			// with the null list.
			typeName = null;
			return null;
		}

		public static SortedList DotNetClassFactory(string type)
		{
			return m_utility._DotNetClassFactory(type);
		}

		public virtual SortedList _DotNetClassFactory(string type)
		{
			// Callers of the base version get null, not an empty list, and must check before
			// enumerating.
			return null;
		}

		public static SortedList getAllInstancesOfTheDataTypesAsArray()
		{
			return m_utility._GetAllInstancesOfTheDataTypesAsArray();
		}

		public virtual SortedList _GetAllInstancesOfTheDataTypesAsArray()
		{
			// Returns a SortedList, or null in the base class, despite the method name.
			return null;
		}

		public static string GetDB2TOVSSystemEquivDataType(string type)
		{
			return m_utility._GetDB2TOVSSystemEquivDataType(type);
		}

		public virtual string _GetDB2TOVSSystemEquivDataType(string type)
		{
			// Every input, whether known or unknown, falls back to the VARCHAR name.
			return SQL_TYPE_VARCHAR;
		}

		public static string GetVSSystemEquivDataTypeToString(string type) //refer only to c# part
		{
			return m_utility._GetVSSystemEquivDataTypeToString(type);
		}

		public virtual string _GetVSSystemEquivDataTypeToString(string type) //refer only to c# part
		{
			// Returns the C# keyword spelling "string" for every input.
			return "string";
		}

		public static object GetIBMDataDB2EquivalentDtypeEnum(string type) //refer only to c# part
		{
			return m_utility._GetIBMDataDB2EquivalentDtypeEnum(type);
		}

		public virtual object _GetIBMDataDB2EquivalentDtypeEnum(string type) //refer only to c# part
		{
			// No enum mapping exists in the base version; null comes back for every name.
			return null;
		}
		
		
		public static string GetDB2TypeFromIBMDataDB2DtypeEnum(Enum type) //refer only to c# part
		{
			return m_utility._GetDB2TypeFromIBMDataDB2DtypeEnum(type);
		}

		public virtual string _GetDB2TypeFromIBMDataDB2DtypeEnum(Enum type) //refer only to c# part
		{
			// The reverse mapping also falls back to VARCHAR for every enum value.
			return SQL_TYPE_VARCHAR;
		}

		public static string GetIBMDataDB2EquivalentDtype(string type) //refer only to by c# part
		{
			return m_utility._GetIBMDataDB2EquivalentDtype(type);
		}

		public virtual string _GetIBMDataDB2EquivalentDtype(string type) //refer only to by c# part
		{
			// Returns null in the base version; the earlier comment says the C# part is the
			// caller.
			return null;
		}

		public static string GetDB2EquivalentType(string dtype) //refer only by the Server explorer part
		{
			return m_utility._GetDB2EquivalentType(dtype);
		}

		public virtual string _GetDB2EquivalentType(string dtype) //refer only by the Server explorer part
		{
			// Uses the same VARCHAR fallback as _GetDB2TOVSSystemEquivDataType.
			return SQL_TYPE_VARCHAR;
		}

		public virtual string ToEncodingSchemaString()
		{
			return null;
		}

		/// <summary>
		/// The base version returns null, not a copy, so callers must handle a null result.
		/// </summary>
		public virtual VSDataType Clone() 
		{
			return null;
		}

		public virtual VSDataType SelfInitialize(XmlNode dNode) 
		{
			// Does not read dNode and returns null, not the current instance.
			return null;
		}

		public virtual void ToXML(XmlNode root) 
		{
			// Writes nothing under root; the same goes for GetXML and its writer.
			return;
		}

		public virtual void GetXML(XmlTextWriter writer)
		{
			return;
		}

		public virtual void StringToEncodingSchema(string encoding)
		{
			return;
		}

		public virtual object ConvertValue(string val)
		{
			// Returns the string unchanged, so the object result is still a string (or null).
			return val;
		}
	
		public virtual string ConvertToString(System.Data.Common.DbParameter param) 
		{
			// Ignores the parameter and returns null.
			return null;
		}

		public virtual string ToCharSubTypeString()
		{
			return null;
		}

		public virtual void StringToCharSubType(string subType) 
		{
			return;
		}

		public virtual SortedList ReSetCompatibilityDataTypeList()
		{
			// Both reset methods return null in the base version instead of a list.
			return null;
		}

		public virtual SortedList ReSetPromotionalDataTypeList()
		{
			return null;
		}

		protected virtual void  RaiseTheOnLengthMaxErrorLengthEvent(VSDataType dt, IBMVSNetEventArgs arg)
		{
			// The null check skips raising the event when there are no subscribers. The sender is
			// always this instance, and handler return values are discarded.
			if(OnMaxErrorLength != null)
				OnMaxErrorLength(this, arg);
		}

		public virtual SortedList MakeTheDtypeCompatibleWithAll()
		{
			// These builder methods, like the CompatibleDataTypes and PromotionalDataTypes getters
			// below, return null in the base version.
			return null;
		}

		public virtual SortedList MakeTheDtypePromotableToAll()
		{
			return null;
		}

		public virtual SortedList CompatibleDataTypes
		{
			get 
			{ 
				return null;
			}
		}

		public virtual string DisplayID
		{
			get 
			{ 
				return null;
			}
		}

		public virtual SortedList PromotionalDataTypes
		{
			get 
			{ 
				return null;
			}
		}

		public virtual bool CCSID
		{
			get
			{
				// Always reports true, and the setter below discards the value, so assigning false
				// has no effect on a base instance.
				return true;
			}
		
			set
			{
				return;
			}
		}

		public VSConnection VsConnInst
		{
			get
			{
				// This is the only instance state the base class keeps; reads return exactly what
				// the constructor or setter stored.
				return this.p_vsConn;
			}
			set
			{
				this.p_vsConn = value;
			}
		}

		public virtual int CCSIDLength
		{
			get
			{
				// Like the other base properties, assigning a value and reading it back yields the
				// constant 0, not the assigned value.
				return 0;
			}
		    set
			{
				return;
			} 
		}

		public virtual bool ValidateLength(int length)
		{
			// Rejects every length, including values within the MAX_ limits above; the
			// OnMaxErrorLength raise helper is not called here.
			return false;
		}

		public virtual string Type
		{
			get
			{
				// The base class has no type name; null comes back here and from DisplayID.
				return null;
			}
		}

		public virtual string GetFormalDecl(bool excludeExtra, bool includeDefValue)
		{
			// Both flags are ignored and null is returned.
			return null;
		}

		public virtual int Length
		{
			get
			{ 
				// Length, Scale and Precision all return 0 and drop assigned values, so setting
				// Length to 100 and reading it back gives 0.
				return 0;
			}			
			set
			{ 
				return;
			}			
		}

		public virtual int Scale
		{
			get
			{ 
				return 0;
			}			
			set
			{ 
				return;
			}			
		}
		
		public virtual int Precision
		{
			get
			{ 
				return 0;
			}			
			set
			{ 
				return;
			}			
		}

		public virtual string Unit
		{
			get
			{ 
				return null;
			}			
			set
			{ 
				return;
			}			
		}

		public virtual string DefaultValue
		{
			get
			{ 
				// Returns null, not one of the SQL_DEFAULT_VALUE_ strings.
				return null;
			}			
			set
			{ 
				return;
			}			
		}

		public virtual bool DefaultSchema
		{
			get
			{ 
				// All the encoding and subtype flags from here on read false and ignore
				// assignment, so on a base instance they can never all agree with what a caller
				// set.
				return false;
			}			
			set
			{ 
				return;
			}			
		}

		public virtual bool ASCIISchema
		{
			get
			{ 
				return false;
			}			
			set
			{ 
				return;
			}			
		}

		public virtual bool EBCDICSchema
		{
			get
			{ 
				return false;
			}			
			set
			{ 
				return;
			}			
		}

		public virtual bool ForSBCSData
		{
			get
			{ 
				return false;
			}			
			set
			{ 
				return;
			}			
		}

		public virtual string DataTypeSchema
		{
			get
			{ 
				return null;
			}			
			set
			{ 
				return;
			}			
		}

		public virtual bool ForMixedData
		{
			get
			{ 
				return false;
			}			
			set
			{ 
				return;
			}			
		}

		public virtual bool ForBitData
		{
			get
			{ 
				return false;
			}			
			set
			{ 
				return;
			}			
		}

		public virtual bool NoCharSubType
		{
			get
			{ 
				return false;
			}			
			set
			{ 
				return;
			}			
		}

		public virtual string GetTheExtraDeclParts(bool excludeForBitData)
		{ 
			// The excludeForBitData flag has no effect in the base version, which returns null.
			return null;
		}

		public virtual int ReserveForNVarchar
		{
			get
			{ 
				// Reads 0, the same value as RESERVE_IDS_NVARCHAR_DEFAULT.
				return 0;
			}			
			set
			{ 
				return;
			}			
		}

		public virtual int StartIndexForSerial
		{
			get
			{ 
				// The only integer hook whose base value is 1 rather than 0.
				return 1;
			}			
			set
			{ 
				return;
			}			
		}

		public virtual string StorageForTextByte
		{
			set
			{
				return;
			}
			get
			{
				// This getter and the TimeQualifierForDateTime getter return null, and their
				// setters store nothing.
				return null;
			}
		}

		public virtual string TimeQualifierForDateTime
		{
			set
			{
				return;
			}
			get
			{
				return null;
			}
		}

		private void checkForspecificAttribs()
		{
			return;
		}		

		public virtual VSDataType CopyAllAttributes(VSDataType vsdt)
		{
			// Copies nothing and hands back the same object it received, so callers receive their
			// own argument unchanged.
			return vsdt;
		}
	}
}
