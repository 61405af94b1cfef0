using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using IBM.Data.DB2;
using IBM.Data.Tools.DataType.Common;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.Provider.Package.Common;
using IBM.Data.Tools.Task.Common;
using IBM.Data.Tools.Utilities.Common;
using Microsoft.Win32;
using Xunit;

namespace IBM.Data.Tools.Tests
{
    /// <summary>
    /// Counts listener callbacks for the tests to check. Removals are counted only for Watched, and
    /// Done stays set after the first completion.
    /// </summary>
    class CountingListener : TaskRequestor
    {
        public IBM.Data.Tools.Task.Common.Task Watched;
        public int Completed, Removed, ResultSets;
        public TaskCompletionCode LastCode;
        public readonly ManualResetEvent Done = new ManualResetEvent(false);

        public override bool TaskCompleted(object sender, TaskCompletedEventArgs e)
        {
            // Counts use Interlocked because RunAsync can report from another thread.
            Interlocked.Increment(ref Completed);
            LastCode = e.CompletionCode;
            Done.Set();
            return true;
        }

        public override bool TaskResultSetAdded(object sender, ResultsetEventArgs e)
        {
            Interlocked.Increment(ref ResultSets);
            return true;
        }

        public override bool TaskRemoved(object sender, AddRemoveTaskEventArgs e)
        {
            // Only removal of the watched task is counted, so other tasks leaving the same manager
            // do not change Removed.
            if (e.NewTask == Watched) Interlocked.Increment(ref Removed);
            return true;
        }
    }

    // A task whose work throws, as any task's Run may.
    class ThrowingTask : IBM.Data.Tools.Task.Common.Task
    {
        /// <summary>
        /// Only the task manager is supplied; the other base arguments are null or 0.
        /// </summary>
        public ThrowingTask(TaskManager tm) : base(null, null, tm, 0) { }
        /// <summary>
        /// Run always throws, so the test can check that RunAsync reports the exception as a
        /// completion with FAIL.
        /// </summary>
        public override void Run() { throw new InvalidOperationException("work failed"); }
    }

    public class TaskTests
    {
        public TaskTests()
        {
            // The package's location, registered as the IDE's registration does.
            PackageSetup.Tools();
        }

        static (TaskSaveToFile, CountingListener) SaveTask(string path)
        {
            // Each call gets its own task manager. The listener is added to the manager, where
            // removals are reported, and is also passed to the task.
            var tm = TaskManager.createTaskManager();
            var listener = new CountingListener();
            tm.AddListener(listener);
            var doc = new XmlDocument();
            doc.LoadXml("<root/>");
            var task = new TaskSaveToFile(doc, path, null, listener, tm, 17);
            // Set after the task is built so that removal of this task is the one counted.
            listener.Watched = task;
            return (task, listener);
        }

        [Fact]
        public void SaveToFileRunSyncWritesTheFileAndCompletesOnce()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xml");
            var (task, listener) = SaveTask(path);
            // A synchronous run must write the file, report exactly one PASS completion, and
            // remove the task once.
            task.RunSync(out string err);
            Assert.True(File.Exists(path));
            Assert.Equal(1, listener.Completed);
            Assert.Equal(TaskCompletionCode.PASS, listener.LastCode);
            Assert.Equal(1, listener.Removed);
            File.Delete(path);
        }

        [Fact]
        public void SaveToFileRunAsyncCompletesOnceWithFailureOnABadPath()
        {
            // The directory in the path does not exist, so writing the file fails.
            var (task, listener) = SaveTask(Path.Combine(Path.GetTempPath(), "no-such-dir-" + Path.GetRandomFileName(), "x.xml"));
            task.RunAsync();
            // Waits up to 10 seconds for the first completion. The sleep then gives any second
            // completion or late removal time to arrive before the counts are checked.
            Assert.True(listener.Done.WaitOne(10000));
            Thread.Sleep(500);
            Assert.Equal(1, listener.Completed);
            Assert.Equal(TaskCompletionCode.FAIL, listener.LastCode);
            // The task's own CompletionCode reads 2 for this failure.
            Assert.Equal(2, task.CompletionCode);
            Assert.Equal(1, listener.Removed);
        }

        [Fact]
        public void RunAsyncReportsARunThatThrowsAsAFailure()
        {
            var listener = new CountingListener();
            var task = new ThrowingTask(TaskManager.createTaskManager());
            // The listener subscribes to the task's event directly, with no manager listener. The
            // exception from Run must arrive as FAIL and must not escape the worker thread.
            task.TaskCompletedEvent += listener.TaskCompleted;
            task.RunAsync();
            Assert.True(listener.Done.WaitOne(10000));
            Assert.Equal(TaskCompletionCode.FAIL, listener.LastCode);
        }

        // Run in the caller's thread, the database tasks tell their listeners that they finished.
        [Fact]
        public void CreateAndDropDatabaseRunInTheCallersThreadReportTheirCompletion()
        {
            // "TT" plus six upper-case hex characters gives an eight-character name that differs
            // on each run.
            string name = "TT" + Guid.NewGuid().ToString("N").Substring(0, 6).ToUpperInvariant();
            var listener = new CountingListener();
            var data = new TaskServerDataAccess();
            TaskCreateDb create = data.createTaskCreateDb(name, new VSProviderDefault(), TaskManager.createTaskManager());
            TaskDropDb drop = data.createTaskDropDb(name, new VSProviderDefault(), TaskManager.createTaskManager());
            // The chained assignment sets the user name and password of both tasks to db2test.
            create.UserName = create.Password = drop.UserName = drop.Password = "db2test";
            int completed = 0;
            // Create runs before drop, and each Run completes in this thread. That is why
            // Completed can be checked right after each call: 1, then 2.
            foreach (IBM.Data.Tools.Task.Common.Task task in new IBM.Data.Tools.Task.Common.Task[] { create, drop })
            {
                task.TaskCompletedEvent += listener.TaskCompleted;
                task.Run();
                Assert.Equal(++completed, listener.Completed);
                Assert.Equal(TaskCompletionCode.PASS, listener.LastCode);
            }
        }

        [Fact]
        public void CommandWithoutArgumentsIsStarted()
        {
            string script = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".sh");
            // The script creates a file named after its own path plus ".done", which shows that it
            // ran. chmod must finish first so the script is executable.
            File.WriteAllText(script, "#!/bin/sh\ntouch \"$0.done\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
            // Passing null as the arguments is the case under test: a command with no arguments.
            TaskExecuteCommand task = new TaskServerDataAccess().createTaskExecuteCommand(script, null, TaskManager.createTaskManager());
            task.RunSync(out string err);
            // A successful run leaves err null.
            Assert.Null(err);
            Assert.True(File.Exists(script + ".done"));
            File.Delete(script);
            File.Delete(script + ".done");
        }

        static VSConnection Db()
        {
            var c = new VSConnection();
            c.DbConnectionInst = new DB2Connection("Server=127.0.0.1:50000;Database=SAMPLE;UID=db2test;PWD=db2test");
            return c;
        }

        static ArrayList RunScript(string script, CountingListener listener, out string err)
        {
            var tm = TaskManager.createTaskManager();
            // Each script gets a fresh manager and its own connection from Db(), with the listener
            // as requestor.
            var task = new TaskServerDataAccess().createTaskExecuteScript(script, null, listener, tm, Db());
            return task.RunSync(out err);
        }

        [Fact]
        public void ScriptIsSplitByItsSeparatorAndHonoursPerStatementOptions()
        {
            string t = "TT_" + Guid.NewGuid().ToString("N").Substring(0, 8);
            var listener = new CountingListener();
            // The first line changes the separator to "#", and the last statement ends without
            // one. The create and drop statements give no results, and displayGrid off hides the
            // first select. That leaves two results: the insert's row count and the filtered
            // select.
            ArrayList results = RunScript(
                "--<ScriptOptions statementSeparator=\"#\"/>\n" +
                "create table " + t + " (a int)#\n" +
                "insert into " + t + " values (1), (2)#\n" +
                "--<ScriptOptions displayGrid=\"off\"/>\n" +
                "select * from " + t + "#\n" +
                "--<ScriptOptions displayGrid=\"on\"/>\n" +
                "select a from " + t + " where a = 2#\n" +
                "drop table " + t, listener, out string err);
            Assert.Null(err);
            Assert.Equal(2, results.Count);
            // The insert's result is a DataSet whose SQLROWSAFFECTED table holds 2, for the two
            // rows inserted.
            Assert.Equal("2", ((DataSet)results[0]).Tables["SQLROWSAFFECTED"].Rows[0][0].ToString());
            DataTable rows = ((DataSet)results[1]).Tables[0];
            Assert.Single(rows.Rows);
            Assert.Equal(2, Convert.ToInt32(rows.Rows[0]["A"]));
            // One result-set event is reported for each returned result, and completion is
            // reported once with PASS.
            Assert.Equal(2, listener.ResultSets);
            Assert.Equal(1, listener.Completed);
            Assert.Equal(TaskCompletionCode.PASS, listener.LastCode);
        }

        [Fact]
        public void ScriptStopsAtAFailingStatementAndReportsFailure()
        {
            var listener = new CountingListener();
            // With no options line, "@" splits the statements. The first statement fails, so err
            // is set, the second select does not run, no result set is reported, and the single
            // completion is FAIL.
            RunScript("select 1 as one from no_such_table_x@select 2 as two", listener, out string err);
            Assert.False(string.IsNullOrEmpty(err));
            Assert.Equal(0, listener.ResultSets);
            Assert.Equal(1, listener.Completed);
            Assert.Equal(TaskCompletionCode.FAIL, listener.LastCode);
        }

        [Fact]
        public void ScriptWithErrorsOffGoesOnAfterAFailingStatement()
        {
            var listener = new CountingListener();
            // With errors off, the failing statement is skipped: err stays null, only the second
            // select's result is kept, and the task still ends with PASS.
            ArrayList results = RunScript("--<ScriptOptions errors=\"off\"/>\nselect 1 as one from no_such_table_x@select 2 as two", listener, out string err);
            Assert.Null(err);
            Assert.Single(results);
            Assert.Equal(2, Convert.ToInt32(((DataSet)results[0]).Tables[0].Rows[0]["TWO"]));
            Assert.Equal(1, listener.Completed);
            Assert.Equal(TaskCompletionCode.PASS, listener.LastCode);
        }

        [Fact]
        public void ScriptRunAsyncDeliversEachResultAndCompletionOnce()
        {
            var listener = new CountingListener();
            var task = new TaskServerDataAccess().createTaskExecuteScript("select 1 as one@select 2 as two", null, listener, TaskManager.createTaskManager(), Db());
            task.RunAsync();
            // Waits up to 30 seconds. The sleep lets any extra result-set or completion callback
            // arrive before the counts are checked.
            Assert.True(listener.Done.WaitOne(30000));
            Thread.Sleep(500);
            Assert.Equal(2, listener.ResultSets);
            Assert.Equal(1, listener.Completed);
            Assert.Equal(TaskCompletionCode.PASS, listener.LastCode);
        }

        [Fact]
        public void DataTypeLimitsAndDefaultLiterals()
        {
            Assert.Equal(int.MaxValue, VSDataType.MAX_BLOB_LENGTH);
            Assert.Equal(int.MaxValue, VSDataType.MAX_CLOB_LENGTH);
            // 1073741823 is 2^30 - 1, while the BLOB and CLOB limits are int.MaxValue.
            Assert.Equal(1073741823, VSDataType.MAX_DBCLOB_LENGTH);
            Assert.Equal("VARCHAR", VSDataType.SQL_DEFAULT_TYPE);
            // The timestamp default is a quoted literal in the form yyyy-MM-dd-HH.mm.ss.ffffff. It
            // is parsed after trimming the quotes and must lie within 30 minutes of now.
            DateTime ts = DateTime.ParseExact(VSDataType.SQL_DEFAULT_VALUE_TIMESTAMP.Trim('\''), "yyyy-MM-dd-HH.mm.ss.ffffff", CultureInfo.InvariantCulture);
            Assert.True(Math.Abs((DateTime.Now - ts).TotalMinutes) < 30);
            // The time default is a quoted HH:mm:ss literal, and its hour is expected to match the
            // timestamp's hour.
            DateTime tm = DateTime.ParseExact(VSDataType.SQL_DEFAULT_VALUE_TIME.Trim('\''), "HH:mm:ss", CultureInfo.InvariantCulture);
            Assert.Equal(ts.Hour, tm.Hour);
            // The timezone form is the same timestamp followed by a signed hh:mm offset, inside
            // single quotes.
            Assert.Matches(@"^'\d{4}-\d{2}-\d{2}-\d{2}\.\d{2}\.\d{2}\.\d{6}[+-]\d{2}:\d{2}'$", VSDataType.SQL_DEFAULT_VALUE_TIMESTAMP_WITH_TIMEZONE);
        }
    }
}
