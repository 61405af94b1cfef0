using System;
using System.Runtime.InteropServices;

namespace IBM.Data.Tools.DataType.Common
{
	/// <summary>
	/// Binary string father class
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeBitClass: VSDataType 
	{
		/// <summary>
		/// The empty public constructors keep each type creatable with no arguments. With
		/// ClassInterfaceType.None, COM clients reach these types only through the interfaces they
		/// implement.
		/// </summary>
		public IBMDataTypeBitClass()
		{
		}
	}


	/// <summary>
	/// character string father class
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeCharacter : IBMDataTypeBitClass 
	{
		/// <summary>
		/// Character types derive from the binary-string base, so a check for IBMDataTypeBitClass
		/// also matches every character type.
		/// </summary>
		public IBMDataTypeCharacter()
		{
		}
	}


	/// <summary>
	/// 64-bit signed integer
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeBigInit: VSDataType 
	{
		public IBMDataTypeBigInit()
		{
		}
	}


	/// <summary>
	/// 32-bit signed integer
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeInteger : VSDataType 
	{
		public IBMDataTypeInteger()
		{
		}
	}


	/// <summary>
	/// a special 32-bit signed integer
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeIdentity :  IBMDataTypeInteger
	{
		/// <summary>
		/// Identity derives from Integer, so any check for IBMDataTypeInteger also matches identity
		/// columns.
		/// </summary>
		public IBMDataTypeIdentity()
		{
		}
	}


	/// <summary>
	/// the row id
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeRowId : VSDataType
	{
		public IBMDataTypeRowId()
		{
		}
	}

	/// <summary>
	/// The single-precision floating-point number
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeReal : VSDataType
	{
		public IBMDataTypeReal()
		{
		}
	}

	/// <summary>
	/// 16-bit signed integer
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeSmallInit : VSDataType
	{
		public IBMDataTypeSmallInit()
		{
		}
	}

	/// <summary>
	/// The double-precision floating-point number
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeDouble : VSDataType
	{
		public IBMDataTypeDouble()
		{
		}
	}

	/// <summary>
	/// Time
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeTime : VSDataType
	{
		public IBMDataTypeTime()
		{
		}
	}

	/// <summary>
	/// Year month day and time
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]

	public class IBMDataTypeTimeStamp : VSDataType
	{
		public IBMDataTypeTimeStamp()
		{
		}
	}

	/// <summary>
	/// Year, month, and day
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeDate : VSDataType
	{
		public IBMDataTypeDate()
		{
		}
	}

	//===========================================================================
	//
	// BLOB ==> stand for Binary Large OBject
	//
	//===========================================================================
	/// <summary>
	/// Binary large object
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeBlob : IBMDataTypeBitClass
	{
		/// <summary>
		/// Blob sits under the binary-string base, so large objects also match a check for
		/// IBMDataTypeBitClass.
		/// </summary>
		public IBMDataTypeBlob()
		{
		}
	}


	/// <summary>
	/// Character large object
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeClob : IBMDataTypeBlob
	{
		/// <summary>
		/// Clob and DBClob both derive from Blob, so a check for IBMDataTypeBlob matches all three
		/// large-object types.
		/// </summary>
		public IBMDataTypeClob()
		{
		}
	}


	/// <summary>
	/// Variable length character string with a length attribute greater than 254.
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeLongVarChar :  IBMDataTypeBitClass
	{
		/// <summary>
		/// This derives from the binary-string base directly, not from Character, so a check for
		/// IBMDataTypeCharacter does not match it.
		/// </summary>
		public IBMDataTypeLongVarChar()
		{
		}
	}


	/// <summary>
	/// Graphic large object
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeDBClob : IBMDataTypeBlob
	{
		public IBMDataTypeDBClob()
		{
		}
	}


	/// <summary>
	/// Variable length graphic string with a length attribute greater than 127.
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeLongVarGraphic: IBMDataTypeBitClass
	{
		/// <summary>
		/// Like LongVarChar, this sits directly under the binary-string base and outside the
		/// Graphic branch.
		/// </summary>
		public IBMDataTypeLongVarGraphic()
		{
		}
	}


	/// <summary>
	/// Varying length character string
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeVarChar: IBMDataTypeCharacter
	{
		public IBMDataTypeVarChar()
		{
		}
	}


	/// <summary>
	/// Text link that refers to a file that is outside the database
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeDatalink : IBMDataTypeCharacter
	{
		/// <summary>
		/// Datalink derives from Character, so it matches any check that character strings match.
		/// </summary>
		public IBMDataTypeDatalink()
		{
		}
	}


	/// <summary>
	/// Fixed-length graphic string
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeGraphic : IBMDataTypeBitClass
	{
		public IBMDataTypeGraphic()
		{
		}
	}


	/// <summary>
	/// Varying-length graphic string
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeVarGraphic : IBMDataTypeGraphic
	{
		/// <summary>
		/// VarGraphic derives from Graphic, so a check for IBMDataTypeGraphic matches both fixed
		/// and varying graphic strings.
		/// </summary>
		public IBMDataTypeVarGraphic()
		{
		}
	}


	/// <summary>
	/// Floating point
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeFloat : VSDataType
	{
		public IBMDataTypeFloat()
		{
		}
	}


	/// <summary>
	/// Decimal floating point
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeDecFloat : VSDataType
	{
		public IBMDataTypeDecFloat()
		{
		}
	}


	/// <summary>
	/// Packed decimal
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeDecimal : VSDataType
	{
		public IBMDataTypeDecimal()
		{
		}
	}


	/// <summary>
	/// Umbrella type for all UDT
	/// </summary>
	[
	ClassInterface(ClassInterfaceType.None), 
	ComVisible(true)
	]
	public class IBMDataTypeSpecialUDT: IBMDataTypeInteger
	{
		/// <summary>
		/// Every UDT derives from Integer, so a check for IBMDataTypeInteger also matches UDTs,
		/// including identity columns.
		/// </summary>
		public IBMDataTypeSpecialUDT()
		{
		}
	}
}
