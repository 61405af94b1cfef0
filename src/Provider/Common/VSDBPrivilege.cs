/*
 * Stores one privilege as a plain record of a name, an untyped list of allowed values and a
 * default value, set by the constructor or the setters. Nothing checks that the default appears in
 * the list.
 */
using System.Data.Common;
using System.Collections;
using System.Security.Permissions;

namespace IBM.Data.Tools.Provider.Common
{
	public class VSDBPrivilege
	{
		private string m_PrivilegeName;
		private ArrayList m_PrivilegeValues;
		private string m_DefaultValue;
		public VSDBPrivilege()
		{
		}
        public VSDBPrivilege(string privilegeName, ArrayList privilegeValues, string defaultValue)
        {
            PrivilegeName = privilegeName;
            PrivilegeValues = privilegeValues;
            DefaultValue = defaultValue;
        }
		// Accessors
        public string PrivilegeName
        {
            get { return m_PrivilegeName; }
            set { m_PrivilegeName = value; }
        }
		public ArrayList PrivilegeValues
		{
			get
			{
				return m_PrivilegeValues;
			}
			set
			{
				// Keeps the caller's list reference, so later changes to that list show through
				// this property.
				m_PrivilegeValues = value;
			}
		}
		public string DefaultValue
		{
			get 
			{
				return m_DefaultValue;
			}
			set
			{
				m_DefaultValue = value;
			}
		}
	}
}
