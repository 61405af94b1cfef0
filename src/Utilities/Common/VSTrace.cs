/*
 * Routes diagnostic text through System.Diagnostics.Trace and adds caller details to each entry.
 * VSTrace is the static front end: it builds one TraceSwitch per VSComponent name, sets each level
 * from configuration, and reads the log location and limits from environment variables. It then
 * registers a VSTraceListener over a TraceLogFile. Every VSTrace write goes to Trace, which hands
 * it to each registered listener. The listener walks the stack past System, VSTrace and listener
 * frames to find the first outside caller and names it in the entry. The switches are stored only
 * for callers to query, and none of the write methods read them.
 */
using System;

using System.Collections.Generic;

using System.Text;

using System.Diagnostics;



namespace IBM.Data.Tools.Utilities.Common
{

    /// <summary>
    /// Text listener that prefixes each entry with details about its caller. Write takes the
    /// file-and-line header from getMethodHeader, while WriteLine, Enter and Exit take the
    /// timestamped method-signature header from getFunctionHeader.
    /// </summary>
    class VSTraceListener : System.Diagnostics.TextWriterTraceListener

    {

        public VSTraceListener(System.IO.Stream stream, string name) : base(stream, name){}

        public VSTraceListener(System.IO.Stream stream) : base(stream){}

        public VSTraceListener(string fileName, string name) : base(fileName, name) { }

        public VSTraceListener(string fileName) : base(fileName) { }

        public VSTraceListener(System.IO.TextWriter writer, string name) : base(writer, name) { }

        public VSTraceListener(System.IO.TextWriter writer) : base(writer) { }



        /// <summary>
        /// Trace.Write and VSTrace.Write reach this override, so the header names the first frame
        /// outside trace code, not this method.
        /// </summary>
        public override void Write(string message)

        {

            base.Write(getMethodHeader() + message);

        }

        public override void WriteLine(string message)

        {

            base.WriteLine(getFunctionHeader() + message);

        }

        /// <summary>
        /// Called on the listener instance rather than through Trace, so only this listener writes
        /// the line. The method is still located by walking the stack, and methodName is appended
        /// after that header.
        /// </summary>
        public void Enter(string methodName)

        {

            base.WriteLine("Entering:" + getFunctionHeader() + methodName);

        }



        public void Exit(string methodName)

        {

            base.WriteLine("Exiting:" + getFunctionHeader() + methodName);

        }

        /// <summary>
        /// Builds "time: Type.Method( types names ): " for the nearest caller outside trace code.
        /// For example, MyApp.Foo.Bar(int x) calls VSTrace.WriteLine("hi"). The walk passes this
        /// listener, the System.Diagnostics frames and VSTrace, and the entry reads "&lt;now&gt;:
        /// MyApp.Foo.Bar( Int32 x ): hi".
        /// </summary>
        private string getFunctionHeader()

        {

            // Get call stack

            StringBuilder sb = new StringBuilder();

            StackTrace stackTrace = new StackTrace();



            System.Reflection.MethodBase methodBase;

            string moduleName;



            int usercodeFrame = 0;


            // A do-while always moves past frame 0, which is this method. The test uses the full
            // type name, so any type whose name ends in VSTrace or VSTraceListener is skipped too,
            // as is anything in a System namespace.
            do

            {

                usercodeFrame++;

                StackFrame frame = stackTrace.GetFrame(usercodeFrame);


                methodBase = frame.GetMethod();

                frame.GetFileName();

                moduleName = methodBase.ReflectedType.FullName;

            } while ((moduleName.EndsWith("VSTrace")) || (moduleName.StartsWith("System")) || (moduleName.EndsWith("VSTraceListener")));


            // DateTime.Now.ToString() uses the current culture's format, so timestamp layout
            // varies with the machine's locale.
            sb.Append(DateTime.Now.ToString() + ": " + moduleName + "." + methodBase.Name + "( ");

            System.Reflection.ParameterInfo[] parameters = methodBase.GetParameters();



            // Parameters are listed by short type name and parameter name, separated by ", ". For
            // Bar(int x, string s) this gives "Int32 x, String s", and a method with no parameters
            // leaves "(  )".
            for (int i = 0; i < parameters.Length; i++)

            {

                sb.Append(parameters[i].ParameterType.Name + " " + parameters[i].Name);

                if (i != parameters.Length - 1) sb.Append(", ");

            }

            sb.Append(" ): ");

            return sb.ToString();

        }

        /// <summary>
        /// this creates and returns a standard header string containing the name of the file and the line in which this 
        /// command is called.
        /// </summary>
        /// <returns>the header string</returns>
        private string getMethodHeader()
        {
            StringBuilder sb = new StringBuilder();
            StackTrace stackTrace = new StackTrace();

            string moduleName = null;
            int lineNumber = 0;
            string fileName = null;

            // Frame 0 is this method, so the walk starts at frame 1 and moves outward until the
            // reflected type is neither a System type, VSTrace, nor this listener.
            int usercodeFrame = 0;
            while ((moduleName == null) || (moduleName.EndsWith("VSTrace")) || (moduleName.StartsWith("System")) || (moduleName.EndsWith("VSTraceListener")))
            {
                usercodeFrame++;
                StackFrame frame = stackTrace.GetFrame(usercodeFrame);

                System.Reflection.MethodBase methodBase = frame.GetMethod();
                lineNumber = frame.GetFileLineNumber();
                fileName = frame.GetFileName();
                moduleName = methodBase.ReflectedType.FullName;
            }

            sb.Append(fileName + " : " + "Line #:" + lineNumber.ToString() );

            sb.Append(": ");

            return sb.ToString();
        }
    }



    /// <summary>
    /// Behaves the same as VSTraceListener but over XmlWriterTraceListener, so entries go out as
    /// XML trace events carrying the same headers.
    /// </summary>
    class VSXmlTraceListener : System.Diagnostics.XmlWriterTraceListener

    {

        public VSXmlTraceListener(System.IO.Stream stream, string name) : base(stream, name){}

        public VSXmlTraceListener(System.IO.Stream stream) : base(stream){}

        public VSXmlTraceListener(string fileName, string name) : base(fileName, name) { }

        public VSXmlTraceListener(string fileName) : base(fileName) { }

        public VSXmlTraceListener(System.IO.TextWriter writer, string name) : base(writer, name) { }

        public VSXmlTraceListener(System.IO.TextWriter writer) : base(writer) { }



        public override void Write(string message)

        {

            base.Write(getMethodHeader() + message);

        }

        public override void WriteLine(string message)

        {

            base.WriteLine(getFunctionHeader() + message);

        }

        public void Enter(string methodName)

        {

            base.WriteLine("Entering:" + getFunctionHeader() + methodName);

        }



        public void Exit(string methodName)

        {

            base.WriteLine("Exiting:" + getFunctionHeader() + methodName);

        }

        private string getFunctionHeader()

        {

            // Get call stack

            StringBuilder sb = new StringBuilder();

            StackTrace stackTrace = new StackTrace();



            System.Reflection.MethodBase methodBase;

            string moduleName;



            int usercodeFrame = 0;


            do

            {

                usercodeFrame++;

                StackFrame frame = stackTrace.GetFrame(usercodeFrame);


                methodBase = frame.GetMethod();

                frame.GetFileName();

                // The extra VSXmlTraceListener test is needed because that name does not end in
                // "VSTraceListener". Without it, the walk would stop inside this listener and
                // report it as the caller.
                moduleName = methodBase.ReflectedType.FullName;

            } while ((moduleName.EndsWith("VSTrace")) || (moduleName.StartsWith("System")) || (moduleName.EndsWith("VSTraceListener")) || (moduleName.EndsWith("VSXmlTraceListener")));


            sb.Append(DateTime.Now.ToString() + ": " + moduleName + "." + methodBase.Name + "( ");

            System.Reflection.ParameterInfo[] parameters = methodBase.GetParameters();



            for (int i = 0; i < parameters.Length; i++)

            {

                sb.Append(parameters[i].ParameterType.Name + " " + parameters[i].Name);

                if (i != parameters.Length - 1) sb.Append(", ");

            }

            sb.Append(" ): ");

            return sb.ToString();

        }

        /// <summary>
        /// this creates and returns a standard header string containing the name of the file and the line in which this 
        /// command is called.
        /// </summary>
        /// <returns>the header string</returns>
        private string getMethodHeader()
        {
            StringBuilder sb = new StringBuilder();
            StackTrace stackTrace = new StackTrace();

            string moduleName = null;
            int lineNumber = 0;
            string fileName = null;

            // Same walk as in VSTraceListener, extended with this type's own name.
            int usercodeFrame = 0;
            // The walk stops at the first frame outside System, VSTrace and this listener type.
            while ((moduleName == null) || (moduleName.EndsWith("VSTrace")) || (moduleName.StartsWith("System")) || (moduleName.EndsWith("VSTraceListener")) || (moduleName.EndsWith("VSXmlTraceListener")))
            {
                usercodeFrame++;
                StackFrame frame = stackTrace.GetFrame(usercodeFrame);

                System.Reflection.MethodBase methodBase = frame.GetMethod();
                lineNumber = frame.GetFileLineNumber();
                fileName = frame.GetFileName();
                moduleName = methodBase.ReflectedType.FullName;
            }

            sb.Append(fileName + " : " + "Line #:" + lineNumber.ToString() );

            sb.Append(": ");

            return sb.ToString();
        }
    }


    /// <summary>
    /// Static entry point for component-level trace switches and for the Trace calls made by the
    /// rest of the code.
    /// </summary>
    public static class VSTrace

    {

        /// <summary>
        /// Holds one switch per VSComponent name. It is public and mutable, and InitializeTrace
        /// fills it.
        /// </summary>
        public static Dictionary<VSComponent, System.Diagnostics.TraceSwitch> traceSwitchList;

        /// <summary>
        /// Starting with an empty dictionary lets an entry count of 0 mean that the trace is not
        /// set up yet.
        /// </summary>
        static VSTrace()
        {
            traceSwitchList = new Dictionary<VSComponent, System.Diagnostics.TraceSwitch>();
        }

        /// <summary>
        /// Sets up the switches and the file listener once. Any later call finds switches in the
        /// dictionary and returns without doing anything.
        /// </summary>
        public static void InitializeTrace()

        {

            if (traceSwitchList.Count == 0)
            {
                // This default name is replaced below by whatever VSTRACE yields, including null
                // when the variable is unset.
                String traceLoc = "vstrace_" + Process.GetCurrentProcess().Id.ToString() + ".txt";
                // Default limits are a file size of 2147483648 bytes (2^31) and a file count of
                // 32767, with splitting off. Environment variables can override each of them.
                long retTrcFileSize = 2147483648L;
                int retMaxNoFiles = 32767;
                bool retTrcSplit = false;
                Type refVSCompType = typeof(VSComponent);
                String[] key = Enum.GetNames(refVSCompType);
                foreach (String tSwitcheName in key)
                {
                    // Each switch is registered at Off before its level is set, so SetTraceLevel
                    // can find it by component.
                    TraceSwitch newTraceSwitch = new TraceSwitch(tSwitcheName, "");
                    newTraceSwitch.Level = TraceLevel.Off;

                    traceSwitchList.Add( (VSComponent )Enum.Parse( refVSCompType, tSwitcheName), newTraceSwitch);
                    bool levelSet = false;
                    String tListVal = null;
                    // The configured text must be a TraceLevel name in exact case, such as
                    // "Verbose", or a number. A name in the wrong case such as "verbose" fails to
                    // parse. A number outside Off..Verbose is rejected by the switch's Level
                    // setter. Either failure is caught and leaves levelSet false.
                    if (db2vcxml.VSConfiguration.GetConfigValue(tSwitcheName, out tListVal))
                    {

                        Type refTrcLeveType = typeof(TraceLevel);
                        try
                        {
                            SetTraceLevel((VSComponent)Enum.Parse(refVSCompType, tSwitcheName), (TraceLevel)Enum.Parse(refTrcLeveType, tListVal));
                            levelSet = true;
                        }
                        catch
                        {
                        }
                        
                    }
                    // Components with no setting or an unusable one fall back to Info.
                    if (!levelSet)
                        SetTraceLevel((VSComponent)Enum.Parse(refVSCompType, tSwitcheName), TraceLevel.Info);

                }
                // The user options are loaded once the switches stand: loading them looks up the
                // tools folder, which initializes the trace again and must find it done.
                VSCache.Model.InitializeUserOptions();

                // The variables are read in order, and one catch covers them all. If
                // VSTRACEMAXFILESIZE is "abc", Convert throws and the later two are never read, so
                // they keep their defaults. The location has already been taken by then.
                try
                {
                    // If VSTRACE is "C:\logs" and the process id is 1234, the file is
                    // C:\logs\vstrace_1234.txt. If VSTRACE is unset, traceLoc is null and no
                    // listener is added. An empty value is passed on unchanged.
                    traceLoc = Environment.GetEnvironmentVariable("VSTRACE");
                    if (traceLoc != null)
                    {
                        if (traceLoc.Length != 0)
                            traceLoc = traceLoc + "\\vstrace_" + Process.GetCurrentProcess().Id.ToString() + ".txt";
                    }
                    String ret = Environment.GetEnvironmentVariable("VSTRACEMAXFILESIZE");
                    if (ret != null)
                    {
                        if (ret.Length != 0)
                            retTrcFileSize = Convert.ToInt64(ret);
                    }
                    ret = Environment.GetEnvironmentVariable("VSTRACEMAXNOFILES");
                    if (ret != null)
                    {
                        if (ret.Length != 0)
                            retMaxNoFiles = Convert.ToInt32(ret);
                    }
                    ret = Environment.GetEnvironmentVariable("VSTRACESPLIT");
                    if (ret != null)
                    {
                        if (ret.Length != 0)
                            retTrcSplit = Convert.ToBoolean(ret);
                    }
                }
                catch { }

                InitializeTrace(traceLoc, retTrcFileSize, retMaxNoFiles,retTrcSplit);
            }

        }

        /// <summary>
        /// Adds a file listener whenever the location is non-null. Each call adds a new listener,
        /// so two calls with the same location register two listeners. Any exception from opening
        /// the file is swallowed, which leaves tracing without that listener.
        /// </summary>
        public static void InitializeTrace(String vsTraceLocation, long vsTraceFileSize, int vsTraceMaxNoFiles,bool vsTraceSplitFiles)
        {

            try
            {
                if (vsTraceLocation != null)

                {

                    TraceLogFile tlogFile = new TraceLogFile(vsTraceLocation, vsTraceFileSize, vsTraceMaxNoFiles, System.IO.FileMode.Append, vsTraceSplitFiles);
                    VSTraceListener logger = new VSTraceListener(tlogFile);
                    // AutoFlush is a global Trace setting, so every listener now flushes after
                    // each write, not only this one.
                    System.Diagnostics.Trace.AutoFlush = true;

                    // The listener joins the process-wide Trace.Listeners collection. Trace calls
                    // made from any code, not only from VSTrace, pass through its header logic.
                    System.Diagnostics.Trace.Listeners.Add(logger);

                }

            }
            catch(System.Exception)

            {

                // Trace initialization failed

            }

        }

        

        /// <summary>
        /// A component with no registered switch is ignored. That includes every component before
        /// InitializeTrace has run.
        /// </summary>
        public static void SetTraceLevel( VSComponent component, TraceLevel level)
        {

            TraceSwitch vsTraceSwitch;
            if (!traceSwitchList.TryGetValue(component, out vsTraceSwitch))
                vsTraceSwitch = null;
            if (vsTraceSwitch != null)
                vsTraceSwitch.Level = level;

        }



        /// <summary>
        /// Returns Off both for a switch set to Off and for a component with no switch.
        /// </summary>
        public static TraceLevel GetTraceLevel(VSComponent component)

        {

            TraceSwitch vsTraceSwitch;
            if (!traceSwitchList.TryGetValue(component, out vsTraceSwitch))
                vsTraceSwitch = null;
            if (vsTraceSwitch != null)
                return vsTraceSwitch.Level;
            return TraceLevel.Off;

        }

        /// <summary>
        /// Returns null when the component has no switch, so callers must check before reading its
        /// level.
        /// </summary>
        public static TraceSwitch GetTraceSwitch(VSComponent component)
        {
            TraceSwitch vsTraceSwitch;
            if (!traceSwitchList.TryGetValue(component, out vsTraceSwitch))
                vsTraceSwitch = null;
            if (vsTraceSwitch != null)
                return vsTraceSwitch;
            return null;
        }

        /// <summary>
        /// Goes through Trace, so each listener applies its own formatting. VSTraceListener adds
        /// the file-and-line header here.
        /// </summary>
        public static void Write(String message)

        {

            System.Diagnostics.Trace.Write( message);

        }



        public static void WriteLine(String message)

        {
            System.Diagnostics.Trace.WriteLine( message);

        }



        public static void WriteLineIf(bool cond, String message)

        {

            System.Diagnostics.Trace.WriteLineIf(cond, message);

        }

        /// <summary>
        /// Marker 3 with message "done" is written as "Marker :3:done".
        /// </summary>
        public static void Write(String message, int marker)

        {

            System.Diagnostics.Trace.Write("Marker :" + marker.ToString() + ":" + message);

        }



        public static void WriteLine(String message, int marker)

        {
           

            System.Diagnostics.Trace.WriteLine("Marker :" + marker.ToString() + ":" + message);

        }



        public static void WriteLineIf(bool cond, String message, int marker)

        {

            System.Diagnostics.Trace.WriteLineIf(cond, "Marker :" + marker.ToString() + ":" + message);

        }

        /// <summary>
        /// A null object produces an empty line rather than an exception. WriteLine(Object) below
        /// behaves the same way.
        /// </summary>
        public static void WriteData(Object data)

        {

            String trcMsg = data == null ? "" : data.ToString();
            System.Diagnostics.Trace.WriteLine(trcMsg);

        }

        public static void WriteDataIf(bool cond, Object data)

        {

            String trcMsg = data == null ? "" : data.ToString();
            System.Diagnostics.Trace.WriteLineIf(cond, trcMsg);

        }

        public static void WriteLine(Object data)

        {
            String trcMsg = data == null ? "" : data.ToString();
            System.Diagnostics.Trace.WriteLine(trcMsg);
        }

        /// <summary>
        /// Only the exception's stack trace is written, not its message or type. A null exception
        /// writes an empty line.
        /// </summary>
        public static void WriteException(Exception exp)

        {
            String trcMsg = exp == null ? "" : exp.StackTrace;
            System.Diagnostics.Trace.WriteLine(trcMsg);

        }

        public static void WriteExceptionIf(bool cond, Exception exp)

        {
            String trcMsg = exp == null ? "" : exp.StackTrace;
            System.Diagnostics.Trace.WriteLineIf(cond, trcMsg);

        }

        /// <summary>
        /// Unlike Enter(), this overload does not change the indent level.
        /// </summary>
        public static void Enter(String message)

        {

            System.Diagnostics.Trace.WriteLine("Entering " + getMethodName() + ":" + (message==null?"":message));

        }

        public static void Exit(String message)

        {

            System.Diagnostics.Trace.WriteLine("Exiting " + getMethodName() + ":" + (message == null ? "" : message));

        }

        /// <summary>
        /// Trace.Indent raises the shared indent level for all listeners. Every Enter() needs a
        /// matching Exit(), or later lines stay indented.
        /// </summary>
        public static void Enter()

        {

           System.Diagnostics.Trace.WriteLine("Entering " + getMethodName());

            System.Diagnostics.Trace.Indent();

        }



        /// <summary>
        /// Lowers the indent raised by Enter().
        /// </summary>
        public static void Exit()

        {

            System.Diagnostics.Trace.WriteLine("Exiting " + getMethodName());

            System.Diagnostics.Trace.Unindent();

        }

        /// <summary>
        /// Neither conditional overload touches the indent, even when cond is true.
        /// </summary>
        public static void EnterIf(bool cond, String message)

        {
            System.Diagnostics.Trace.WriteLineIf(cond, "Entering" + getMethodName() + ":" + (message == null ? "" : message));

        }

        public static void ExitIf(bool cond, String message)

        {
            System.Diagnostics.Trace.WriteLineIf(cond, "Exiting" + getMethodName() + ":" + (message == null ? "" : message));

        }

        public static void EnterIf(bool cond)

        {
            System.Diagnostics.Trace.WriteLineIf(cond, "Entering " + getMethodName());

        }

        public static void ExitIf(bool cond)

        {
            System.Diagnostics.Trace.WriteLineIf(cond, "Exiting " + getMethodName());

        }



        /// <summary>
        /// Frame 0 is this method and frame 1 is the VSTrace method that called it, so frame 2 is
        /// that method's caller. When Foo calls VSTrace.Enter(), the result is "Foo". A direct call
        /// from Foo returns Foo's caller instead. Only the method name is returned, without its
        /// type.
        /// </summary>
        public static String getMethodName()

        {

            // Get call stack

            StackTrace stackTrace = new StackTrace();



            // Get calling method name

            System.Reflection.MethodBase methodBase = stackTrace.GetFrame(2).GetMethod();

            string functionName = methodBase.Name;

            return functionName;

        }
    }
    
}
