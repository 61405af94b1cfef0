/*
 * Pairs a DbParameter with nullability, precision and scale kept in its own fields. Those three
 * properties neither read nor write the wrapped parameter.
 */
using System.Security.Permissions;
using System.Data.Common;

namespace IBM.Data.Tools.Provider.Common
{
	/// <summary>
	/// Summary description for VSParameter.
	/// </summary>
	public class VSParameter 
	{
		protected DbParameter dbParameter;
		private bool isNullable;    
		private byte precision;
		private byte scale;

		#region Accessors
		public DbParameter DbParameterInst 
		{
			get	{ return dbParameter; }
		}
		#endregion
        
		public VSParameter(DbParameter dbParameter)
		{
			this.dbParameter = dbParameter;
		}

		/// <summary>
		/// Leaves the wrapped parameter null, so DbParameterInst returns null until a derived class
		/// sets the field.
		/// </summary>
		protected VSParameter()
		{
			
		}

		// Accessors
		public bool IsNullable
		{
			get { return isNullable; }
			set { isNullable = value; }
		}

		public byte Precision
		{
			get { return precision; }
			set { precision = value; }
		}

		public byte Scale
		{
			get { return scale; }
			set { scale = value; }
		}
	}
}
