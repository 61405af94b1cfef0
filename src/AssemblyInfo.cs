using System.Runtime.CompilerServices;

#region Using Directives

using System.Security.Cryptography;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Runtime.CompilerServices;


using Microsoft.VisualStudio;
using Microsoft.VisualStudio.Data;


using IBM.Data.Tools.Utilities;
using IBM.Data.Tools.VSCache;
using IBM.Data.Tools.Provider;
using IBM.Data.Tools.db2vcxml;

#endregion

[assembly: System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.RequestMinimum, Execution=true)]
