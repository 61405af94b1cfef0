/*
 * Holds the settings for running a routine: a script to run before, a script to run after, the
 * command that runs the routine, and the transaction option. The constructor stores its arguments
 * as given, and each property reads or writes its field directly, with no null checks.
 */
namespace IBM.Data.Tools.Task.Common
{
    public class RuntimeSettingsRoutine 
    {
        private string _preScript;
        private string _postScript;
        private Provider.Common.VSTransactionOption _transOption;
        private Provider.Common.VSCommand _command;

        public Provider.Common.VSTransactionOption TransactionOption
        {
            get
            {
                return _transOption;
            }
            set
            {
                _transOption = value;
            }
        }

        /// <summary>
        /// Nothing here runs the scripts or the command; callers read them back through the
        /// properties.
        /// </summary>
        public RuntimeSettingsRoutine(string preExecScript, string postExecScript, Provider.Common.VSCommand runRtnCmd, Provider.Common.VSTransactionOption transactionOption)
        {
            _preScript = preExecScript;
            _postScript = postExecScript;
            _transOption = transactionOption;
            _command = runRtnCmd;
        }

        public string PreExecScript
        {
            get
            {
                return _preScript;
            }
            set
            {
                _preScript = value;
            }
        }

        public string PostExecScript
        {
            get
            {
                return _postScript;
            }
            set
            {
                _postScript = value;
            }
        }

        public Provider.Common.VSCommand RunRtnCommand
        {
            get
            {
                return _command;
            }
            set
            {
                _command = value;
            }
        }
    }
}
