using System;
using Microsoft.Data.ConnectionUI;
using Microsoft.VisualStudio.Data;
using Microsoft.VisualStudio.Data.AdoDotNet;
using System.Runtime.InteropServices;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Utilities.Common;

namespace IBM.Data.Tools.Provider.Package.Common
{
    [Guid("F26C8B24-DEFF-4599-82FD-EC6E9FC455E5")]
    public sealed class VSProviderObjectFactory : AdoDotNetProviderObjectFactory
    {
        VSProvider provider = null ;

        public VSProviderObjectFactory() { }

        public VSProviderObjectFactory(VSProvider toolsProvider) { provider = toolsProvider; }
        //
        // A string representation of our provider
        //
        public string InvariantName
        {
            get
            {
                if (base.DataProvider as object != null)
                {
                    return base.DataProvider.GetProperty("InvariantName") as string;
                }
                return null;
            }
        }

        //
        // Creates the support object requested by the data designer,
        // or null for an unsupported type
        //
        public override object CreateObject(Type interfaceType)
        {
            DataConnectionUIControl connectionUI = null ;
            Object objectCreated = null ;

            if (interfaceType == typeof(DataConnectionSupport))
            {
                objectCreated = new VSConnectionSupport(this.InvariantName, provider);
            }
            else if (interfaceType == typeof(DataConnectionProperties)
                || interfaceType == typeof(global::Microsoft.Data.ConnectionUI.IDataConnectionProperties))
            {
                try
                {
                    objectCreated = new VSConnectionProperties(InvariantName);
                }
                catch (System.Configuration.ConfigurationErrorsException e)
                {
                    System.Windows.Forms.MessageBox.Show(e.BareMessage, CNLS.loadString("ProviderError"));
                    return objectCreated;
                }
            }
            else if (interfaceType == typeof(DataConnectionUIControl)
                || interfaceType == typeof(global::Microsoft.Data.ConnectionUI.IDataConnectionUIControl))
            {
                //
                // Create the provider object and return its add connection UI
                //
                connectionUI = null;
                this.provider = new VSProviderFactory().CreateProvider(this.InvariantName);

                if (this.provider != null)
                {
                    VSConnection connection = null;
                    connectionUI = provider.GetAddConnectionUI(connection);
                }
                objectCreated = connectionUI;
            }
            else if (interfaceType == typeof(DataConnectionPromptDialog))
            {
                objectCreated = new ConnPromptDlg();
            }
            return objectCreated;
        }
    }
}
