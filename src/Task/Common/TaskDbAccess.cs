/*
 * Runs SQL scripts as a task on a held connection. Three public ExecuteScript overloads differ
 * only in who owns the transaction, and each of them hands the work to one private ExecuteScript
 * that splits the script into statements and runs them one by one. The private method reads script
 * options from "-- <ScriptOptions .../>" comment lines through parseOptions, which sets the
 * separator, error tolerance, grid display and a WLM refresh value; reArrangeElements reorders the
 * split pieces before the loop. Results come back as a list of DataSets, progress and errors go
 * out through AddMessage and AddResultSet, and the public overloads report PASS or FAIL through
 * completionCode and NotifyCompleted.
 */
namespace IBM.Data.Tools.Task.Common
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Data.Common;
    using System.Xml;

    using IBM.Data.Tools.Provider.Common;
    using IBM.Data.Tools.Utilities.Common;

    /// <summary>
    /// Holds the VSConnection that every script runs on; the server, requestor, manager and task
    /// type go to the base Task unchanged.
    /// </summary>
    public class TaskDbAccess : Task
    {
        /// <summary>
        /// Only stores vsConn through the property; no connection is opened here, that happens in
        /// each ExecuteScript call when the connection is not already open.
        /// </summary>
        public TaskDbAccess(TaskServer taskServer, TaskRequestorBase taskRequestorBase, TaskManager taskManager, VSConnection vsConn, int taskType)
            : base(taskServer, taskRequestorBase, taskManager, taskType)
        {
            VsConnInst = vsConn;
        }
        /// <summary>
        /// Backing store for VsConnInst; every ExecuteScript overload dereferences it and its
        /// DbConnectionInst, so both must be set before a script runs.
        /// </summary>
        VSConnection vsConnection;
        /// <summary>
        /// The connection the scripts are executed on.
        /// </summary>
        public VSConnection VsConnInst
        {
            get
            {
                return vsConnection;
            }
            set
            {
                vsConnection = value;
            }
        }

        /// <summary>
        /// Execute a SQL script.
        /// Script may contain statement delimiters, which are set in the script options or by default settings.
        /// The connection will be automatically opened and closed inside when possible.
        /// </summary>
        /// <param name="script">A SQL script query.</param>
        /// <param name="config">Execution options passed to the connection for non-query statements.</param>
        /// <param name="errorMessage">If SQL script execution failed, the error message will be stored here.</param>
        /// <returns>If the script is a query , the result will be stored in a DataSet object and will
        /// be returned in an ArrayList</returns>
        public virtual ArrayList ExecuteScript(string script, string config, out string errorMessage)
        {
            // resultList is replaced by an empty list once the argument check passes, so a failed
            // run returns an empty list rather than null.
            ArrayList resultList = null;
            errorMessage = null;
            // A null or empty script is rejected before the try block, so the ArgumentException
            // reaches the caller directly and no completion code or notification is set.
            if (null == script || 0 == script.Length)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TaskCommon).TraceError, "ArgumentException: script");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_TaskDbAccess_executeScript, 9, "ArgumentException: script");
                throw new ArgumentException("ExecuteScript");
            }
            resultList = new ArrayList();

            // Records whether this call opened the connection, so the finally block closes only a
            // connection it opened and leaves a caller's open connection open.
            bool openByMySelf = false;
            DbTransaction trans = null;
            try
            {
                if (VsConnInst.DbConnectionInst.State != ConnectionState.Open)
                {
                    VsConnInst.DbConnectionInst.Open();
                    openByMySelf = true;
                }

                // Execute the script
                VSCommand command = VsConnInst.CreateCommand(script);
                // This overload always begins its own transaction on the command's connection and
                // attaches it to the command, so all statements of the script commit or roll back
                // together.
                trans = command.DbCommandInst.Connection.BeginTransaction();
                command.DbCommandInst.Transaction = trans;

                // The private overload runs each statement; any exception it lets escape skips the
                // Commit and lands in one of the catch blocks below.
                resultList = this.ExecuteScript(script, config, command);

                trans.Commit();

                // Success is recorded only after Commit returns; a failing commit goes to the
                // catch blocks and reports FAIL instead.
                completionCode = (int)TaskCompletionCode.PASS;
                NotifyCompleted((int)TaskCompletionCode.PASS);
                AddMessage(CNLS.loadString("executedSuccessfully"));
            }
            catch (DbException dbe)
            {
                // Formatted as localized prefix, message, error code, source. The text is added to
                // the task output only when the connection is no longer open; otherwise it stays
                // in errorMessage and a rollback is tried.
                errorMessage = "" +
                    CNLS.loadString("GeneralError") + ": " +
                    dbe.Message + ": " +
                    dbe.ErrorCode + ": " +
                    dbe.Source;
                if (VsConnInst.DbConnectionInst.State != ConnectionState.Open)
                    AddMessage(errorMessage);
                else
                {
                    try
                    {
                        if (null != trans)
                            trans.Rollback();
                    }
                    catch (Exception ee)
                    {
                        // A rollback failure is reported separately with the connection-failed
                        // text and does not replace errorMessage.
                        string[] messageArg = { CNLS.loadString("ConnectionFailed") + ":" + ee.Message };
                        AddMessage(CNLS.loadString("GeneralErrorWindow", messageArg));
                    }
                }

                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }
            catch (VSCommandException ce)
            {
                // Set when the inner exception is a DbException, so the generic fallback below is
                // skipped.
                bool bAddErrornormal = false;

                if (ce.InnerException != null)
                {
                    DbException dbe;
                    // Because of the break the body runs at most once, so this loop acts as a type
                    // test on the inner exception.
                    for (; (dbe = ce.InnerException as DbException) != null;)
                    {
                        errorMessage =
                            CNLS.loadString("GeneralError") + ": " +
                            dbe.Message + ": " +
                            dbe.Source + ": " +
                            dbe.ErrorCode;
                        bAddErrornormal = true;
                        break;
                    }
                }

                // Runs once only when no DbException detail was found, wrapping the command
                // exception's own message in the general error text.
                for (; bAddErrornormal == false;)
                {
                    string[] messageArg = { ce.Message };
                    errorMessage = CNLS.loadString("GeneralErrorWindow", messageArg);
                    break;
                }
                if (VsConnInst.DbConnectionInst.State != ConnectionState.Open)
                    AddMessage(errorMessage);
                else
                {
                    try
                    {
                        if (null != trans)
                            trans.Rollback();
                    }
                    catch (Exception ee)
                    {
                        string[] messageArg = { CNLS.loadString("ConnectionFailed") + ":" + ee.Message };
                        AddMessage(CNLS.loadString("GeneralErrorWindow", messageArg));
                    }
                }
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }
            catch (Exception ex)
            {
                // Any other failure, including one from Open or BeginTransaction, leaves the raw
                // message in errorMessage without adding it to the output; trans is still null if
                // the failure came before BeginTransaction, and then nothing is rolled back.
                errorMessage = ex.Message;
                {
                    try
                    {
                        if (null != trans)
                            trans.Rollback();
                    }
                    catch (Exception ee)
                    {
                        string[] messageArg = { CNLS.loadString("ConnectionFailed") + ":" + ee.Message };
                        AddMessage(CNLS.loadString("GeneralErrorWindow", messageArg));
                    }
                }
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }
            finally
            {
                // Runs on success and failure alike, after any commit or rollback above.
                if (openByMySelf)
                    VsConnInst.DbConnectionInst.Close();
            }

            // On failure this is the empty list created above, since the assignment from the
            // private call never happened.
            return resultList;
        }

        /// <summary>
        /// Execute a SQL script in transaction.
        /// Script may contain statement delimiters, which are set in the script options or by default settings.
        /// The connection will be automatically opened and closed inside when possible.
        /// </summary>
        /// <param name="script">A SQL script query.</param>
        /// <param name="config">Execution options passed to the connection for non-query statements.</param>
        /// <param name="trans">Transaction for executing this script.</param>
        /// <param name="transOption">Action upon the transaction. Can be either commit or rollback.</param>
        /// <param name="errorMessage">If SQL script execution failed, the error message will be stored here.</param>
        /// <returns>If the script is a query , the result will be stored in a DataSet object and will
        /// be returned in an ArrayList</returns>
        public virtual ArrayList ExecuteScript(string script, string config, DbTransaction trans,
            VSTransactionOption transOption, out string errorMessage)
        {
            ArrayList resultList = null;
            errorMessage = null;
            if (null == script || 0 == script.Length)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TaskCommon).TraceError, "ArgumentException: script");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_TaskDbAccess_executeScript, 8, "ArgumentException: script");
                throw new ArgumentException("ExecuteScript");
            }
            resultList = new ArrayList();

            bool openByMySelf = false;
            try
            {
                if (VsConnInst.DbConnectionInst.State != ConnectionState.Open)
                {
                    VsConnInst.DbConnectionInst.Open();
                    openByMySelf = true;
                }

                // Execute the script
                VSCommand command;
                command = VsConnInst.CreateCommand(script);
                // A caller-supplied transaction is reused; only when none is given is one begun
                // here. Either way this call finishes it below with the chosen option, so a
                // caller's transaction is committed or rolled back here too.
                if (null == trans)
                    trans = command.DbCommandInst.Connection.BeginTransaction();
                command.DbCommandInst.Transaction = trans;

                resultList = ExecuteScript(script, config, command);
                // transOption chooses Commit or Rollback; any other value leaves the transaction
                // pending.
                if (null != trans)
                {
                    if (transOption == VSTransactionOption.Commit)
                        trans.Commit();
                    else if (transOption == VSTransactionOption.Rollback)
                        trans.Rollback();
                }
                // PASS is reported even when transOption rolled the work back, since only the
                // absence of an exception decides the outcome.
                completionCode = (int)TaskCompletionCode.PASS;
                NotifyCompleted((int)TaskCompletionCode.PASS);
                AddMessage(CNLS.loadString("executedSuccessfully"));
            }
            catch (DbException dbe)
            {
                errorMessage = "" +
                    CNLS.loadString("GeneralError") + ": " +
                    dbe.Message + ": " +
                    dbe.ErrorCode + ": " +
                    dbe.Source;
                // Unlike the third overload, the failure paths here roll back trans even when the
                // caller supplied it, as long as the connection is still open.
                if (VsConnInst.DbConnectionInst.State != ConnectionState.Open)
                    AddMessage(errorMessage);
                else
                {
                    try
                    {
                        if (null != trans)
                            trans.Rollback();
                    }
                    catch (Exception ee)
                    {
                        string[] messageArg = { CNLS.loadString("ConnectionFailed") + ":" + ee.Message };
                        AddMessage(CNLS.loadString("GeneralErrorWindow", messageArg));
                    }
                }
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }
            catch (VSCommandException ce)
            {
                // Same message selection as the first overload: an inner DbException gives the
                // detailed text, otherwise the command exception's message is wrapped in the
                // general error text.
                bool bAddErrornormal = false;

                if (ce.InnerException != null)
                {
                    DbException dbe;
                    for (; (dbe = ce.InnerException as DbException) != null;)
                    {
                        errorMessage =
                            CNLS.loadString("GeneralError") + ": " +
                            dbe.Message + ": " +
                            dbe.Source + ": " +
                            dbe.ErrorCode;
                        bAddErrornormal = true;
                        break;
                    }
                }

                for (; bAddErrornormal == false;)
                {
                    string[] messageArg = { ce.Message };
                    errorMessage = CNLS.loadString("GeneralErrorWindow", messageArg);
                    break;
                }

                if (VsConnInst.DbConnectionInst.State != ConnectionState.Open)
                    AddMessage(errorMessage);
                else
                {
                    try
                    {
                        if (null != trans)
                            trans.Rollback();
                    }
                    catch (Exception ee)
                    {
                        string[] messageArg = { CNLS.loadString("ConnectionFailed") + ":" + ee.Message };
                        AddMessage(CNLS.loadString("GeneralErrorWindow", messageArg));
                    }
                }

                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }
            catch (Exception ex)
            {
                // This rollback does not check the connection state first; a rollback failure is
                // reported but not rethrown.
                errorMessage = ex.Message;
                {
                    try
                    {
                        if (null != trans)
                            trans.Rollback();
                    }
                    catch (Exception ee)
                    {
                        string[] messageArg = { CNLS.loadString("ConnectionFailed") + ":" + ee.Message };
                        AddMessage(CNLS.loadString("GeneralErrorWindow", messageArg));
                    }
                }
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }
            finally
            {
                if (openByMySelf)
                    VsConnInst.DbConnectionInst.Close();
            }

            return resultList;
        }

        /// <summary>
        /// Execute a SQL script in transaction.
        /// Script may contain statement delimiters, which are set in the script options or by default settings.
        /// The connection will be automatically opened and closed inside when possible.
        /// </summary>
        /// <param name="script">A SQL script query.</param>
        /// <param name="config">Execution options passed to the connection for non-query statements.</param>
        /// <param name="trans">Transaction for executing this script.</param>
        /// <param name="errorMessage">If SQL script execution failed, the error message will be stored here.</param>
        /// <returns>If the script is a query , the result will be stored in a DataSet object 
        /// and will be returned in an ArrayList</returns>
        public virtual ArrayList ExecuteScript(string script, string config,
            DbTransaction trans, out string errorMessage)
        {
            ArrayList resultList = null;
            errorMessage = null;
            if (null == script || 0 == script.Length)
            {
                VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TaskCommon).TraceError, "ArgumentException: script");
                VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_TaskDbAccess_executeScript, 7, "ArgumentException: script");
                throw new ArgumentException("ExecuteScript");
            }
            resultList = new ArrayList();

            bool openByMySelf = false;
            // True only while a transaction begun by this call is neither committed nor rolled
            // back; the finally block uses it to roll back such a transaction after any failure.
            bool ownTrans = false;
            try
            {
                if (VsConnInst.DbConnectionInst.State != ConnectionState.Open)
                {
                    VsConnInst.DbConnectionInst.Open();
                    openByMySelf = true;
                }

                VSCommand command;

                // The loop body runs once. A transaction passed in is never committed or rolled back
                // here, even on failure, so its outcome belongs to the caller. One created here is
                // committed on success and rolled back otherwise.
                for (; ; )
                {
                    command = VsConnInst.CreateCommand(script);
                    if (null == trans)
                    {
                        trans = command.DbCommandInst.Connection.BeginTransaction();
                        ownTrans = true;
                    }
                    command.DbCommandInst.Transaction = trans;
                    resultList = this.ExecuteScript(script, config, command);
                    if (ownTrans)
                    {
                        trans.Commit();
                        // Clearing the flag after Commit keeps the finally block from rolling back
                        // a transaction that has already committed.
                        ownTrans = false;
                    }

                    completionCode = (int)TaskCompletionCode.PASS;
                    NotifyCompleted((int)TaskCompletionCode.PASS);
                    AddMessage(CNLS.loadString("executedSuccessfully"));
                    break;
                }
            }
            catch (DbException dbe)
            {
                errorMessage = "" +
                    CNLS.loadString("GeneralError") + ": " +
                    dbe.Message + ": " +
                    dbe.ErrorCode + ": " +
                    dbe.Source;
                // A transaction passed in is not rolled back on failure either. The error is only
                // shown when the connection has closed, and is otherwise left in errorMessage.
                if (VsConnInst.DbConnectionInst.State != ConnectionState.Open)
                    AddMessage(errorMessage);

                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }
            catch (VSCommandException ce)
            {
                // Message selection matches the other overloads, but no rollback is attempted
                // here; the finally block handles a transaction this call owns.
                bool bAddErrornormal = false;

                if (ce.InnerException != null)
                {
                    DbException dbe;
                    for (; (dbe = ce.InnerException as DbException) != null;)
                    {
                        errorMessage =
                            CNLS.loadString("GeneralError") + ": " +
                            dbe.Message + ": " +
                            dbe.Source + ": " +
                            dbe.ErrorCode;
                        bAddErrornormal = true;
                        break;
                    }
                }

                for (; bAddErrornormal == false;)
                {
                    string[] messageArg = { ce.Message };
                    errorMessage = CNLS.loadString("GeneralErrorWindow", messageArg);
                    break;
                }
                if (VsConnInst.DbConnectionInst.State != ConnectionState.Open)
                    AddMessage(errorMessage);
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }
            catch (Exception ex)
            {
                // The raw message is returned in errorMessage only and is not added to the task
                // output.
                errorMessage = ex.Message;
                completionCode = (int)TaskCompletionCode.FAIL;
                NotifyCompleted((int)TaskCompletionCode.FAIL);
            }
            finally
            {
                // Rollback errors are swallowed so that closing the connection below still runs.
                if (ownTrans)
                {
                    try
                    {
                        trans.Rollback();
                    }
                    catch (Exception)
                    {
                    }
                }
                if (openByMySelf)
                    VsConnInst.DbConnectionInst.Close();
            }
            return resultList;
        }

        /// <summary>
        /// Splits the script into pieces, runs them one at a time through the same command by
        /// changing its CommandText, and collects one DataSet per displayed query or row-count
        /// result. Errors that are not ignored propagate to the public overloads, which own the
        /// transaction and the completion code.
        /// </summary>
        private ArrayList ExecuteScript(string script, string config, VSCommand command)
        {
            // The public overloads always pass a command created from the connection.
            if (null == command)
                throw new ArgumentException("executeScript");

            ArrayList resultList = new ArrayList();
            VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.TaskCommon).TraceInfo);
            VsaiDB2Trace.FncEntry(VSAITraceID.SQLT_VSAI_TaskDbAccess_executeScript);

            // These settings live for the whole script: an options comment before one piece
            // changes that piece and every later one until another comment changes them again.
            // bIgnoreErrors starts false, so by default the first failing statement stops the
            // script.
            bool bIgnoreErrors = false;
            bool bQueryResultDisplayGrid = true;
            bool isPlatform390 = true;
            bool isPlatformLUW = true;
            string statementSeperator = null;
            string wlmRefreshOption = "";
            // Set after an OS390OPTIONS execution or after an ignored error, and cleared before an
            // error is rethrown; a WLM refresh runs only while it is true.
            bool bStatementExecuted = false;

            script = script.Trim();

            while (script.StartsWith("\n"))
            {
                script = script.Substring(2);
                script = script.Trim();
            }

            // Only an options comment at the very start of the script whose text begins with
            // "<ScriptOptions statementSeparator" is read here, with isStartOfScript true so the
            // separator is taken from it. Example: "-- <ScriptOptions statementSeparator=";"
            // errors="off"/>" sets the separator to ";" and turns on error ignoring.
            if (script.StartsWith("--"))
            {
                string index = script.Substring(2);
                index = index.Trim();
                string required = "<ScriptOptions statementSeparator";

                if (index.StartsWith(required))
                {
                    // The element is cut at the first "/>", so it must be self-closing, and
                    // anything after it on the line is ignored.
                    int positionEnd = index.IndexOf("/>");
                    if (positionEnd > 0)
                    {
                        index = index.Substring(0, positionEnd + 2);
                        parseOptions(index, true, ref statementSeperator,
                            ref bIgnoreErrors, ref bQueryResultDisplayGrid,
                            ref isPlatform390, ref isPlatformLUW, ref wlmRefreshOption);
                    }
                }
            }

            // the options line is not part of the statements
            if (null != statementSeperator)
            {
                // Keeps the text from the first newline onward; with no newline the script held
                // only the options line and nothing runs. Options that failed to parse leave the
                // separator null, so their line stays and is handled by the comment loop below.
                int positionNewLine = script.IndexOf("\n");
                if (positionNewLine > 0)
                    script = script.Substring(positionNewLine);
                else
                    script = "";
            }

            // An empty or missing separator falls back to the user option and then to "@".
            if (null == statementSeperator || 0 == statementSeperator.Length)
            {
                IBM.Data.Tools.db2vcxml.UserOptions.getStatementSeparator(out statementSeperator);
                if (null == statementSeperator || 0 == statementSeperator.Length)
                    statementSeperator = "@";
            }

            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TaskCommon).TraceError, "statementSeperator:" + statementSeperator);
            AddMessage(CNLS.loadString("ExecutingScript"));

            // split string according to the terminator
            char[] separator = { statementSeperator[0] };
            // Only the first character of the separator is used, so "@@" splits on each '@' and
            // yields empty pieces that the loop skips. Example: "select 1 from t@update t set
            // c=1@" gives "select 1 from t", "update t set c=1" and a trailing empty piece.
            string[] aScript = script.Split(separator);
            // Moves any piece holding a WLMRefresh options comment to the end, so that refresh is
            // handled after the other pieces have run.
            aScript = reArrangeElements(aScript);

            foreach (string SQLscript in aScript)
            {
                string iteratorScript = SQLscript;
                try
                {
                    iteratorScript = iteratorScript.Trim();
                    while (iteratorScript.StartsWith("\n"))
                    {
                        iteratorScript = iteratorScript.Substring(2);
                        iteratorScript = iteratorScript.Trim();
                    }
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TaskCommon).TraceError, iteratorScript);
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_TaskDbAccess_executeScript, 6, iteratorScript);

                    // leading comment lines may carry script options
                    while (iteratorScript.StartsWith("--"))
                    {
                        // Drops the comment marker. For an empty "--" line ending in "\r\n" the
                        // newline sits at index 1, so the trim removes the line break and the loop
                        // looks at the next line.
                        iteratorScript = iteratorScript.Substring(2);
                        if (iteratorScript.IndexOf("\n") == 1)
                        {
                            iteratorScript = iteratorScript.Trim();
                            continue;
                        }

                        if (iteratorScript.Length != 0)
                        {
                            iteratorScript = iteratorScript.Trim();
                            // Options here are parsed with isStartOfScript false, so a
                            // statementSeparator attribute is ignored and the split already done
                            // stays in force; the other settings change for this piece and all
                            // later ones.
                            if (iteratorScript.StartsWith("<ScriptOptions"))
                            {
                                int positionEnd = iteratorScript.IndexOf("/>");
                                if (positionEnd > 0)
                                {
                                    string statementOption = iteratorScript.Substring(0, positionEnd + 2);
                                    string ignoredSeparator = "";
                                    parseOptions(statementOption, false, ref ignoredSeparator,
                                        ref bIgnoreErrors, ref bQueryResultDisplayGrid,
                                        ref isPlatform390, ref isPlatformLUW, ref wlmRefreshOption);

                                    // wlmRefreshOption keeps its value once set, so a later
                                    // options comment also triggers a refresh while
                                    // bStatementExecuted is true. The refresh uses the same
                                    // command object, and its errors are reported without stopping
                                    // the script.
                                    if (null != wlmRefreshOption && 0 != wlmRefreshOption.Length && bStatementExecuted)
                                    {
                                        try
                                        {
                                            string wlmWarnings = "";
                                            int returnValue = VsConnInst.handleWLMRefresh(command, wlmRefreshOption, out wlmWarnings);
                                            AddMessage("SYSPROC.WLM_REFRESH : " + returnValue.ToString() + " " + wlmWarnings);
                                        }
                                        catch (Exception ee)
                                        {
                                            string[] messageArg = { ee.Message };
                                            AddMessage(CNLS.loadString("GeneralErrorWindow", messageArg));
                                        }
                                    }
                                }
                            }
                        }

                        // Skips the rest of the comment line. A piece that is nothing but comment
                        // lines becomes null and is skipped below.
                        int positionNewLine = iteratorScript.IndexOf("\n");
                        if (positionNewLine <= 0)
                        {
                            iteratorScript = null;
                            break;
                        }
                        iteratorScript = iteratorScript.Substring(positionNewLine);
                        iteratorScript = iteratorScript.Trim();
                        while (iteratorScript.StartsWith("\n"))
                        {
                            iteratorScript = iteratorScript.Substring(2);
                            iteratorScript = iteratorScript.Trim();
                        }
                    }

                    // Empty pieces from consecutive or trailing separators, and pieces made only
                    // of comments, end here without touching the database.
                    if (null == iteratorScript || 0 == iteratorScript.Length)
                        continue;

                    AddMessage(CNLS.loadString("ExecutingSQL") + " \r\n" + iteratorScript);
                    command.DbCommandInst.CommandText = iteratorScript;

                    bool isQuery = false;
                    // The statement type is chosen by the leading keyword, compared ignoring case.
                    // A CALL has its parameters derived first so output values can be read after
                    // execution; CALL, SELECT and XQUERY all run as queries returning a DataSet.
                    if (command.DbCommandInst.CommandText.StartsWith("call", true, null))
                    {
                        VsConnInst.VsProviderInst.DeriveParameters(ref command);
                        isQuery = true;
                    }
                    if (command.DbCommandInst.CommandText.StartsWith("select", true, null))
                        isQuery = true;
                    if (command.DbCommandInst.CommandText.StartsWith("xquery", true, null))
                        isQuery = true;

                    if (isQuery)
                    {
                        DataSet queryResult = VsConnInst.ExecuteQuery(command);
                        // Each output, input-output or return parameter with a non-null value
                        // becomes an extra one-row, one-column table named after the parameter,
                        // with the value also stored in the column's OutParam extended property.
                        // Example: an OUT parameter P1 holding 5 adds table P1 with a single cell
                        // 5.
                        foreach (DbParameter param in command.DbCommandInst.Parameters)
                        {
                            if ((param.Direction == ParameterDirection.InputOutput) ||
                                (param.Direction == ParameterDirection.ReturnValue) ||
                                (param.Direction == ParameterDirection.Output))
                            {
                                if (param.Value != System.DBNull.Value)
                                {
                                    DataTable tb = new DataTable();
                                    string tableName = param.ParameterName;
                                    // An unnamed parameter gets a localized table name instead.
                                    if (tableName.Trim().Length == 0) tableName = CNLS.loadString("DATA_VIEW_RET_VAL");
                                    tb.TableName = tableName;
                                    DataColumn dataCol = tb.Columns.Add(tableName);
                                    dataCol.ExtendedProperties.Add("OutParam", param.Value);
                                    object[] dataarr = { param.Value }; tb.Rows.Add(dataarr);
                                    queryResult.Tables.Add(tb);
                                }
                            }
                        }

                        // With displayGrid off the statement still runs, but its result is neither
                        // shown nor returned, so the list can hold fewer sets than there were
                        // queries.
                        if (bQueryResultDisplayGrid)
                        {
                            AddResultSet(queryResult);
                            resultList.Add(queryResult);
                        }
                    }
                    else if (command.DbCommandInst.CommandText.StartsWith("insert", true, null)
                        || command.DbCommandInst.CommandText.StartsWith("update", true, null)
                        || command.DbCommandInst.CommandText.StartsWith("delete", true, null)
                        || command.DbCommandInst.CommandText.StartsWith("register", true, null))
                    {
                        int rowsAffected = 0;
                        // When a config is given and the config-aware execution returns -1, the
                        // statement runs a second time without the config, and the second run's
                        // count is kept. Otherwise the count of the single run is reported.
                        if (null == config || 0 == config.Length)
                            rowsAffected = VsConnInst.ExecuteCommand(command);
                        else if ((rowsAffected = VsConnInst.ExecuteCommand(command, config)) == -1)
                            rowsAffected = VsConnInst.ExecuteCommand(command);

                        // The row count is wrapped in a DataSet named SQL with one table and one
                        // column, both SQLROWSAFFECTED, so callers get it in the same form as a
                        // query result. Example: an UPDATE that changes 3 rows adds a single cell
                        // holding 3.
                        DataSet ds = new DataSet("SQL");
                        DataTable tb = new DataTable("SQLROWSAFFECTED");

                        tb.Columns.Add("SQLROWSAFFECTED");
                        DataRow row = tb.NewRow();
                        row["SQLROWSAFFECTED"] = rowsAffected;

                        tb.Rows.Add(row);
                        ds.Tables.Add(tb);
                        if (bQueryResultDisplayGrid)
                        {
                            AddResultSet(ds);
                            resultList.Add(ds);
                        }
                    }
                    else
                    {
                        // Other statements return nothing. Without config they run once; with a
                        // config lacking OS390OPTIONS they run once with it and the return value
                        // is ignored; with OS390OPTIONS a -1 from the config-aware run triggers a
                        // second plain run, and the statement is marked executed for a later WLM
                        // refresh.
                        if (null == config || 0 == config.Length)
                        {
                            VsConnInst.ExecuteCommand(command);
                        }
                        else if (!config.Contains("OS390OPTIONS"))
                        {
                            VsConnInst.ExecuteCommand(command, config);
                        }
                        else
                        {
                            if (VsConnInst.ExecuteCommand(command, config) == -1)
                                VsConnInst.ExecuteCommand(command);
                            bStatementExecuted = true;
                        }
                    }
                }
                catch (DbException dbe)
                {
                    // The error is always shown and traced; it is rethrown only when errors are
                    // not ignored, which ends the loop and leaves the transaction to the public
                    // overload. With errors="off" the loop moves on to the next piece.
                    string message = CNLS.loadString("GeneralError") + ": " +
                        dbe.Message + ": " +
                        dbe.Source + ": " +
                        dbe.ErrorCode;
                    AddMessage(message);
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TaskCommon).TraceError, message);
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_TaskDbAccess_executeScript, 5, message);
                    if (!bIgnoreErrors)
                    {
                        bStatementExecuted = false;
                        throw dbe;
                    }
                    bStatementExecuted = true;
                }
                catch (VSCommandException ce)
                {
                    // Records whether a detailed message was shown; the DbException text and the
                    // provider's own text can both be shown for the same exception.
                    bool flag = false;
                    if (ce.InnerException != null)
                    {
                        DbException dbe = ce.InnerException as DbException;
                        if (dbe != null)
                        {
                            string message = CNLS.loadString("GeneralError") + ": " +
                                dbe.Message + ": " +
                                dbe.Source + ": " +
                                dbe.ErrorCode;
                            AddMessage(message);
                            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TaskCommon).TraceError, message);
                            flag = true;
                            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_TaskDbAccess_executeScript, 4, message);
                        }

                        String sqlWLMMessage = null;
                        // The provider gets a second look at the inner exception and may supply
                        // its own message, shown in addition to any DbException text.
                        if (VsConnInst.VsProviderInst.IsDbException(ce.InnerException, out sqlWLMMessage))
                        {
                            AddMessage(sqlWLMMessage);
                            VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TaskCommon).TraceError, sqlWLMMessage);
                            flag = true;
                            VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_TaskDbAccess_executeScript, 3, sqlWLMMessage);
                        }
                    }

                    if (!flag)
                    {
                        string[] messageArg = { ce.Message };
                        AddMessage(CNLS.loadString("GeneralErrorWindow", messageArg));
                        VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TaskCommon).TraceError, CNLS.loadString("GeneralErrorWindow", messageArg));
                        VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_TaskDbAccess_executeScript, 2, ce.StackTrace);
                    }

                    if (!bIgnoreErrors)
                    {
                        bStatementExecuted = false;
                        throw ce;
                    }
                    bStatementExecuted = true;
                }
                catch (Exception ex)
                {
                    // Unlike the two catches above, this one leaves bStatementExecuted unchanged
                    // when the error is ignored.
                    string[] messageArg = { ex.Message };
                    AddMessage(CNLS.loadString("GeneralErrorWindow", messageArg));
                    VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TaskCommon).TraceError, CNLS.loadString("GeneralErrorWindow", messageArg));
                    VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_TaskDbAccess_executeScript, 1, ex.StackTrace);
                    if (!bIgnoreErrors)
                    {
                        throw ex;
                    }
                }
            }

            // Reached only when every piece ran or had its error ignored; the list holds the
            // displayed results in execution order.
            VSTrace.ExitIf(VSTrace.GetTraceSwitch(VSComponent.TaskCommon).TraceInfo);
            return resultList;
        }

        /// <summary>
        /// Moves a script options element that holds a WLMRefresh setting
        /// behind the elements that follow it.
        /// </summary>
        /// <param name="input"></param>
        /// <returns></returns>
        private string[] reArrangeElements(string[] input)
        {
            string temp = null;
            string next = null;
            // A piece moves only if its text holds both "ScriptOptions" and "WLMRefresh". Each
            // swap moves it one place later and the next pass finds it again at index+1, so it
            // bubbles to the last position. Example: ["a", "opt WLMRefresh", "b", "c"] becomes
            // ["a", "b", "c", "opt WLMRefresh"]. The array is changed in place and also returned.
            for (int index = 0; index < input.Length - 1; index++)
            {
                if (input[index].IndexOf("ScriptOptions") > -1)
                {
                    if (input[index].IndexOf("WLMRefresh") > -1)
                    {
                        temp = input[index];
                        next = input[index + 1];
                        input[index] = next;
                        input[index + 1] = temp;
                    }
                }
            }
            return input;
        }
        /// <summary>
        /// Reads option attributes from one self-closing ScriptOptions element into the caller's
        /// ref variables; an attribute that is missing or holds anything but on or off, in any
        /// case, leaves its variable unchanged. Example: &lt;ScriptOptions errors="off"
        /// displayGrid="off"/&gt; sets bIgnoreErrors true and bQueryResultDisplayGrid false.
        /// </summary>
        private void parseOptions(string statementOption, bool isStartOfScript, ref string statementSeperator,
            ref bool bIgnoreErrors, ref bool bQueryResultDisplayGrid,
            ref bool isPlatform390, ref bool isPlatformLUW, ref string wlmRefreshOption)
        {
            string option;
            XmlDocument optionDocument = new XmlDocument();
            // With no resolver, external DTDs or entities are not fetched while the option text is
            // parsed.
            optionDocument.XmlResolver = null;
            // Malformed option text throws in LoadXml before any attribute is read, and the empty
            // catch then leaves every setting as it was.
            try
            {
                // A declaration is prepended so that the element parses as a whole document; the
                // element name is not checked, only its attributes are read.
                option = "<?xml version=\"1.0\" encoding=\"ISO-8859-1\" ?>";
                option = option + statementOption;
                optionDocument.LoadXml(option);
                XmlAttribute attr = null;

                // The separator is honored only for the options at the start of the script;
                // per-piece options cannot change it.
                if (isStartOfScript)
                {
                    attr = optionDocument.DocumentElement.Attributes["statementSeparator"];
                    if (attr != null)
                    {
                        statementSeperator = attr.Value;
                    }
                }

                // errors="off" means failing statements are reported and skipped; "on" means the
                // first failure stops the script.
                attr = optionDocument.DocumentElement.Attributes["errors"];
                if (attr != null)
                {
                    String value = attr.Value;
                    if (String.Compare("off", value, true) == 0)
                    {
                        bIgnoreErrors = true;
                    }
                    else if (String.Compare("on", value, true) == 0)
                    {
                        bIgnoreErrors = false;
                    }
                }

                attr = optionDocument.DocumentElement.Attributes["displayGrid"];
                if (attr != null)
                {
                    String value = attr.Value;
                    if (String.Compare("off", value, true) == 0)
                    {
                        bQueryResultDisplayGrid = false;
                    }
                    else if (String.Compare("on", value, true) == 0)
                    {
                        bQueryResultDisplayGrid = true;
                    }
                }

                attr = optionDocument.DocumentElement.Attributes["platform390"];
                if (attr != null)
                {
                    String value = attr.Value;
                    if (String.Compare("off", value, true) == 0)
                    {
                        isPlatform390 = false;
                    }
                    else if (String.Compare("on", value, true) == 0)
                    {
                        isPlatform390 = true;
                    }
                }

                // The value is copied without checking, so an empty attribute clears a refresh
                // value set earlier and stops later refreshes.
                attr = optionDocument.DocumentElement.Attributes["WLMRefresh"];
                if (attr != null)
                {
                    wlmRefreshOption = attr.Value;
                }

                attr = optionDocument.DocumentElement.Attributes["platformLUW"];
                if (attr != null)
                {
                    String value = attr.Value;
                    if (String.Compare("off", value, true) == 0)
                    {
                        isPlatformLUW = false;
                    }
                    else if (String.Compare("on", value, true) == 0)
                    {
                        isPlatformLUW = true;
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
