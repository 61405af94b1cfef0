/*
 * Defines the exception types the provider layer raises, one per area such as commands, object
 * retrieval, DDL creation and execution, connections, filters, data adapters, command builders,
 * data types, caching, tasks, discovery and toolbars. All of them except ToolbarException derive
 * from VSProviderException, itself an ExtensionException, so a single catch of VSProviderException
 * covers them. ToolbarException instead derives straight from ExtensionException. Each constructor
 * forwards its message and inner exception unchanged to its base. Only VSCreateDDLException adds
 * state, the DDL text. Several types have no parameterless constructor and must be given a
 * message.
 */
using System;

namespace IBM.Data.Tools.Provider.Common
{

    /// <summary>
    /// Common base for the provider's exceptions; catching it catches every subclass in this
    /// namespace except ToolbarException, which sits beside it under ExtensionException.
    /// </summary>
    public class VSProviderException : IBM.Data.Tools.Extension.Common.ExtensionException
    {
        #region Constructors
        /// <summary>
        /// Calls the parameterless ExtensionException constructor implicitly, passing no message or
        /// inner exception.
        /// </summary>
        public VSProviderException()
        {
        }

        /// <summary>
        /// Forwards both arguments unchanged to ExtensionException; the subclasses below follow the
        /// same pattern.
        /// </summary>
        public VSProviderException(string message, Exception innerException) :
            base(message, innerException)
        {

        }
        public VSProviderException(string message)
            :
            base(message)
        {

        }

        #endregion
    }

    /// <summary>
    /// Signals command failures; as a VSProviderException subclass it is also caught by handlers
    /// for the base type.
    /// </summary>
    public class VSCommandException : VSProviderException
    {
        #region Constructors
        public VSCommandException()
        {
        }

        public VSCommandException(string message, Exception innerException) :
            base(message, innerException)
        {

        }

        public VSCommandException(string message)
            :
            base(message)
        {

        }


        #endregion
    }
    /// <summary>
    /// Sibling of VSGetObjectDetailsException rather than its parent, so a catch for one does not
    /// catch the other.
    /// </summary>
    public class VSGetObjectException : VSProviderException
    {

        #region Constructors
        public VSGetObjectException()
        {
        }

        public VSGetObjectException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public VSGetObjectException(string message)
            :
            base(message)
        {

        }


        #endregion
    }

    /// <summary>
    /// Derives directly from VSProviderException, not from VSGetObjectException.
    /// </summary>
    public class VSGetObjectDetailsException : VSProviderException
    {

        #region Constructors
        public VSGetObjectDetailsException()
        {
        }

        public VSGetObjectDetailsException(string message, Exception innerException)
            :
            base(message, innerException)
        {
        }

        public VSGetObjectDetailsException(string message)
            :
            base(message)
        {

        }


        #endregion
    }

    /// <summary>
    /// this class is used to signal DDL Execution exception
    /// </summary>
    public class VSExecuteDDLException : VSProviderException
    {
        /// <summary>
        /// Offers the usual three constructors: none, message only, and message with inner
        /// exception.
        /// </summary>
        public VSExecuteDDLException()
        {
        }

        public VSExecuteDDLException(string message, Exception innerException) :
            base(message, innerException)
        {

        }

        public VSExecuteDDLException(string message) :
            base(message)
        {

        }
    }

    /// <summary>
    /// Has no VS prefix but still derives from VSProviderException, so base-type handlers catch it.
    /// </summary>
    public class DataConnException : VSProviderException
    {
        #region Constructors
        public DataConnException()
        {
        }

        public DataConnException(string message, Exception innerException) :
            base(message, innerException)
        {
        }

        public DataConnException(string message)
            :
            base(message)
        {

        }


        #endregion
    }

    /// <summary>
    /// Has no parameterless constructor, so every EnumerateException carries a message. The same
    /// holds for CreateProviderException, CreateConnectionException, ToolbarException and
    /// VSCursorDataTypeException.
    /// </summary>
    public class EnumerateException : VSProviderException
    {
        #region Constructors
        public EnumerateException(string message, Exception innerException) :
            base(message, innerException)
        {

        }

        public EnumerateException(string message)
            :
            base(message)
        {

        }
        #endregion
    }

    /// <summary>
    /// Only message-based constructors exist; both forward unchanged to VSProviderException.
    /// </summary>
    public class CreateProviderException : VSProviderException
    {
        #region Constructors
        public CreateProviderException(string message, Exception innerException) :
            base(message, innerException)
        {

        }

        public CreateProviderException(string message)
            :
            base(message)
        {

        }
        #endregion

    }

    /// <summary>
    /// Like CreateProviderException, it can only be built with a message.
    /// </summary>
    public class CreateConnectionException : VSProviderException
    {
        #region Constructors
        public CreateConnectionException(string message, Exception innerException) :
            base(message, innerException)
        {
        }

        public CreateConnectionException(string message)
            :
            base(message)
        {

        }

        #endregion
    }

    /// <summary>
    /// Separate from DataConnException and CreateConnectionException; the three are siblings under
    /// VSProviderException.
    /// </summary>
    public class VSConnectionException : VSProviderException
    {
        #region Constructors
        public VSConnectionException()
        {
        }

        public VSConnectionException(string message, Exception innerException) :
            base(message, innerException)
        {

        }

        public VSConnectionException(string message)
            :
            base(message)
        {

        }
        #endregion
    }

    public class VSFilterException : VSProviderException
    {
        #region Constructors
        public VSFilterException()
        {
        }

        public VSFilterException(string message, Exception innerException) :
            base(message, innerException)
        {

        }

        public VSFilterException(string message)
            :
            base(message)
        {

        }
        #endregion
    }

    public class VSDataAdapterException : VSProviderException
    {

        #region Constructors
        public VSDataAdapterException()
        {
        }

        public VSDataAdapterException(string message, Exception innerException) :
            base(message, innerException)
        {

        }

        public VSDataAdapterException(string message)
            :
            base(message)
        {

        }
        #endregion
    }

    public class VSCommandBuilderException : VSProviderException
    {

        #region Constructors
        public VSCommandBuilderException()
        {
        }

        public VSCommandBuilderException(string message, Exception innerException) :
            base(message, innerException)
        {

        }

        public VSCommandBuilderException(string message)
            :
            base(message)
        {

        }
        #endregion
    }

    public class VSDataTypeException : VSProviderException
    {

        #region Constructors
        public VSDataTypeException()
        {
        }

        public VSDataTypeException(string message, Exception innerException) :
            base(message, innerException)
        {

        }

        public VSDataTypeException(string message)
            :
            base(message)
        {

        }
        #endregion
    }

    public class VSCacheException : VSProviderException
    {

        #region Constructors
        public VSCacheException()
        {
        }

        public VSCacheException(string message, Exception innerException) :
            base(message, innerException)
        {

        }

        public VSCacheException(string message)
            :
            base(message)
        {

        }
        #endregion
    }

    /// <summary>
    /// Derives from VSProviderException, so handlers for the base type also catch it.
    /// </summary>
    public class TaskException : VSProviderException
    {


        #region Constructors
        public TaskException()
        {
        }

        public TaskException(string message, Exception innerException) :
            base(message, innerException)
        {

        }

        public TaskException(string message)
            :
            base(message)
        {

        }
        #endregion

    }

    public class VSDiscoveryException : VSProviderException
    {

        #region Constructors
        public VSDiscoveryException()
        {
        }

        public VSDiscoveryException(string message, Exception innerException)
            :
            base(message, innerException)
        {

        }

        public VSDiscoveryException(string message)
            :
            base(message)
        {

        }
        #endregion
    }

    /// <summary>
    /// Derives from ExtensionException directly, not from VSProviderException, so a catch for
    /// VSProviderException lets it through. Only message constructors exist.
    /// </summary>
    public class ToolbarException : IBM.Data.Tools.Extension.Common.ExtensionException
    {
        #region Constructors
        public ToolbarException(string message, Exception innerException) :
            base(message, innerException)
        {
        }

        public ToolbarException(string message)
            :
            base(message)
        {

        }
        #endregion

    }
    /// <summary>
    /// The only type here with extra state: it pairs the message with DDL text that a handler can
    /// read back through the DDL property.
    /// </summary>
    public class VSCreateDDLException : VSProviderException
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, until DDL is assigned.
        /// </summary>
        private string _ddl;
        #region Constructors
        public VSCreateDDLException()
        {
        }

        /// <summary>
        /// Only message and innerException go to the base; ddl is kept solely in _ddl, so it
        /// appears in the message text only if the caller put it there.
        /// </summary>
        public VSCreateDDLException(string message, string ddl, Exception innerException)
            :
            base(message, innerException)
        {
            _ddl = ddl;
        }

        public VSCreateDDLException(string message, string ddl)
            :
            base(message)
        {
            _ddl = ddl;
        }

        /// <summary>
        /// The setter lets the DDL text be attached or replaced after the exception is constructed.
        /// </summary>
        public string DDL
        {
            get { return _ddl; }
            set { _ddl = value; }
        }

        #endregion
    }
    /// <summary>
    /// No parameterless constructor, so a message is always required.
    /// </summary>
    public class VSCursorDataTypeException : VSProviderException
    {
        #region Constructors
        public VSCursorDataTypeException(string message, Exception innerException)
            :
            base(message, innerException)
        {
        }

        public VSCursorDataTypeException(string message)
            :
            base(message)
        {

        }
        #endregion
    }
}
