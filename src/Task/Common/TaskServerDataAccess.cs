using System;
using System.Xml;
using System.Data;
using System.Data.Common;

using System.Collections.Generic;


using IBM.Data.Tools.Utilities.Common;
using IBM.Data.Tools.IBMObjects;
using IBM.Data.Tools.Provider.Common;
using IBM.Data.Tools.db2vcxml;

namespace IBM.Data.Tools.Task.Common
{
      /**
* The class TaskServerDataAccess serves as a factory class 
* for Task object creation purpose only
*/
   
   public class TaskServerDataAccess : TaskServer
   {

      /**
* Constructor;
*/
      
      public TaskServerDataAccess() : base(0)
      {
      }

      
      /**
* The createTaskExecuteScript() method create and return
* the TaskExecuteScript object for the given DataConn.
* @param script               script to be executed.            
* @param config               command config string, can be null    
* @param taskManager          The manager instance 
* @param DataConn             The database connection<s_connection> object
* @return TaskExecuteScript   Returns TaskExecuteScript instance.
* @see TaskExecuteScript
* 
* @see Task
*/
      public TaskExecuteScript createTaskExecuteScript(string script, 
                                                       string config,
                                                       TaskManager taskManager,
                                                       DataConn dataConn)
      {
         TaskExecuteScript retTaskExecuteScript = null;
         VSConnection vsConn;
         if (dataConn == null)
         {
            // A null DataConn is rejected before the try block, so callers see an
            // ArgumentException here rather than a TaskException wrapping it.
            throw new System.ArgumentException("createTaskExecuteScript");
         }
         try
         {
            // Reuses the connection already attached to the DataConn; a new one is built only when
            // none is attached.
            vsConn = dataConn.VsConnInst;
            if (vsConn == null)
            {
               // The provider is looked up by the DataConn's invariant name, so that name must
               // match a provider registered with the ProviderManager.
               VSProvider vsProvider = ProviderManager.GetManager().GetProvider(dataConn.InvariantName);
               vsConn = vsProvider.CreateConnection(dataConn);
               if (vsConn == null)
               {
                  // This throw happens inside the try block, so the caller receives it wrapped in
                  // a "Task creation failed" TaskException rather than as is.
                  throw new TaskException("VSConnection is null");
               }
            }
            // The trailing number passed to each task constructor differs by task kind: 1 for
            // scripts, 0 for routines, 16 for source fetches, 8 for object lists, 7 for object
            // details, 2 for table and view data, 4 and 5 for create and drop database, and so on.
            // Keep the same value when adding an overload for an existing kind.
            retTaskExecuteScript = new TaskExecuteScript(script,
                                                         config,
                                                         this,
                                                         taskManager,
                                                         vsConn,
                                                         1);

         } catch (Exception exp)
         {
            // Every failure inside construction, including the ones thrown above, reaches the
            // caller as a TaskException with the cause kept as the inner exception.
            throw new TaskException("Task creation failed", exp);
         }
         
         // A constructor never returns null, so this check only guards against later edits to the
         // try block.
         if (retTaskExecuteScript == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskExecuteScript;
      }                                     


      /**
* The createTaskExecuteScript() method create and return
* the TaskExecuteScript object for the given VSConnection.
* @param script               script to be executed.            
* @param config               command config string, can be null     
* @param taskManager          The manager instance 
* @param vsConn               The core connection <s_connection> object
* @return TaskExecuteScript   Returns TaskExecuteScript instance.
* @see TaskExecuteScript
* @see Task
*/
      public TaskExecuteScript createTaskExecuteScript(string script, 
                                                       string config,
                                                       TaskManager taskManager,
                                                       VSConnection vsConn)
      {
         TaskExecuteScript retTaskExecuteScript = null;

         // This overload takes a ready connection and does no provider lookup, so the connection's
         // state is the caller's responsibility.
         if (vsConn == null)
         {
            throw new System.ArgumentException("createTaskExecuteScript");
         }
         try
         {
            retTaskExecuteScript = new TaskExecuteScript(script,
                                                         config,
                                                         this,
                                                         taskManager,
                                                         vsConn,
                                                         1);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         }
         
         if (retTaskExecuteScript == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskExecuteScript;
      }                                     

      
      /**
* The createTaskExecuteCommand() method create and return
* the TaskExecuteCommand object for the given command.
* @param cmdName              The UDB command executable name.            
* @param cmdArgs              The command arguments.            
* @param taskManager          The manager instance                 
* @return TaskExecuteCommand   Returns TaskExecuteCommand instance.
* @see TaskExecuteCommand
* @see Task
*/
      public TaskExecuteCommand createTaskExecuteCommand(string cmdName, 
                                                       string cmdArgs,
                                                       TaskManager taskManager)
      {
         // Unlike the other factories, this one returns null instead of throwing when the command
         // is not supported. Callers must check the result.
         TaskExecuteCommand retTaskExecuteCommand = null;

         // Only command names accepted by LibraryMisc.IsDB2CommandExecSupported produce a task;
         // any other name leaves the result null.
         if (LibraryMisc.IsDB2CommandExecSupported(cmdName))
         {         
            // Passes null for the connection slot, because a command task runs an executable
            // rather than going through a database connection.
            retTaskExecuteCommand = new TaskExecuteCommand(cmdName,
                                                         cmdArgs,
                                                         this, 
                                                         null,
                                                         taskManager,
                                                         20);
         }
         return retTaskExecuteCommand;
      }    
      
      /**
       * The createTaskExecuteScript() method create and return
       * the TaskExecuteScript object for the given VSConnection.
       * @param script               script to be executed.         
       * @param config               command config string, can be null    
       * @param dbTrans              The active database transaction. Can be null.
       * @param transOption          Transaction option for commit or rollback.
       * @param taskManager          The manager instance 
       * @param vsConn               The core connection <s_connection> object
       * @return TaskExecuteScript   Returns TaskExecuteScript instance.
       * @see TaskExecuteScript
       * @see Task
       */
      public TaskExecuteScript createTaskExecuteScript(string script,
                                                       string config,
                                                       DbTransaction dbTrans,
                                                       VSTransactionOption transOption,
                                                       TaskManager taskManager,
                                                       VSConnection vsConn)
      {
         TaskExecuteScript retTaskExecuteScript = null;

         // The transaction may be null, but the connection may not.
         if (vsConn == null)
         {
            throw new System.ArgumentException("createTaskExecuteScript");
         }
         try
         {
            // The transaction and its commit or rollback option are passed through unchanged; this
            // factory does not check that the transaction belongs to vsConn.
            retTaskExecuteScript = new TaskExecuteScript(script,
                                                         config,
                                                         dbTrans,
                                                         transOption,
                                                         this,
                                                         taskManager,
                                                         vsConn,
                                                         1);

         }
         catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         }

         if (retTaskExecuteScript == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskExecuteScript;
      }

      /**
       * The createTaskExecuteScript() method create and return
       * the TaskExecuteScript object for the given VSConnection.
       * @param script               script to be executed.         
       * @param config               command config string, can be null   
       * @param dbTrans              The active database transaction. Can be null.
       * @param TransOption          Transaction option for commit or rollback.
       * @param taskRequestorBase    The request object raising this task request. (can be null)
       * @param taskManager          The manager instance 
       * @param vsConn               The core connection <s_connection> object
       * @return TaskExecuteScript   Returns TaskExecuteScript instance.
       * @see TaskExecuteScript
       */
      public TaskExecuteScript createTaskExecuteScript(string script,
                                                       string config,
                                                       DbTransaction dbTrans,
                                                       VSTransactionOption transOption,
                                                       TaskRequestorBase taskRequestorBase,
                                                       TaskManager taskManager,
                                                       VSConnection vsConn)
      {
         TaskExecuteScript retTaskExecuteScript = null;

         if (vsConn == null)
         {
            throw new System.ArgumentException("createTaskExecuteScript");
         }
         try
         {
            // The requestor may be null; it is passed through as is.
            retTaskExecuteScript = new TaskExecuteScript(script,
                                                         config,
                                                         dbTrans,
                                                         transOption,
                                                         this,
                                                         taskRequestorBase,
                                                         taskManager,
                                                         vsConn,
                                                         1);

         }
         catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         }

         if (retTaskExecuteScript == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskExecuteScript;
      }

      /**
       * The createTaskExecuteScript() method create and return
       * the TaskExecuteScript object for the given VSConnection.
       * @param script               script to be executed.            
       * @param config               command config string, can be null    
       * @param taskRequestorBase    The request object raising this task request. (can be null)
       * @param taskManager          The manager instance 
       * @param vsConn               The core connection <s_connection> object
       * @return TaskExecuteScript   Returns TaskExecuteScript instance.
       * @see TaskExecuteScript
       * @see Task
       */
      public TaskExecuteScript createTaskExecuteScript(string script, 
                                                       string config,
                                                       TaskRequestorBase taskRequestorBase,
                                                       TaskManager taskManager,
                                                       VSConnection vsConn)
      {
         TaskExecuteScript retTaskExecuteScript = null;

         if (vsConn == null)
         {
            throw new System.ArgumentException("createTaskExecuteScript");
         }
         try
         {
            retTaskExecuteScript = new TaskExecuteScript(script,
                                                         config,
                                                         this,
                                                         taskRequestorBase,
                                                         taskManager,
                                                         vsConn,
                                                         1);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         }
         
         if (retTaskExecuteScript == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskExecuteScript;
      }                                     

      /**
       * The createTaskExecuteScript() method create and return
       * the TaskExecuteScript object for the given VSConnection.
       * @param script               script to be executed.            
       * @param config               command config string, can be null    
       * @param taskRequestorBase    The request object raising this task request. (can be null)
       * @param taskManager          The manager instance 
       * @param connXml              Connection xml, used to create the vsConn 
       * @param sourceXmlInfo        Source xml information
       * @return TaskExecuteScript   Returns TaskExecuteScript instance.
       * @see TaskExecuteScript
       * @see Task
       */
      public TaskExecuteScript createTaskExecuteScript(string script,
                                                       string config,
                                                       TaskRequestorBase taskRequestorBase,
                                                       TaskManager taskManager,
                                                       string connXml,
                                                       string sourceXmlInfo)
      {
         TaskExecuteScript retTaskExecuteScript = null;
         VSConnection vsConn = null;

         // Tracing happens before the argument checks, so a bad call still leaves a trace entry
         // with the config string.
         VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.TaskCommon).TraceInfo);
         VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TaskCommon).TraceError, config);
         // The second argument (1 here, 2 in the overload without a requestor) tells the two
         // connXml overloads apart in the trace.
         VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_TaskServerDataAccess_createTaskExecuteScript, 1, config);

         // A null or empty connection XML is rejected with the same ArgumentException in both
         // cases.
         if (connXml == null)
         {
            throw new System.ArgumentException("createTaskExecuteScript");
         }
         if (connXml.Length != 0)
         {
            VSProviderFactory factory = new VSProviderFactory();
            // A fresh connection is built from the XML on every call; no existing connection is
            // reused.
            vsConn = factory.CreateConnection(connXml);
         }
         else
         {
            throw new System.ArgumentException("createTaskExecuteScript");
         }

         // Unlike the other script factories, this one returns null rather than throwing when the
         // factory yields no connection, and construction errors are not wrapped in a
         // TaskException. Callers must check for null.
         if (vsConn != null)
         {
            retTaskExecuteScript = new TaskExecuteScript(script,
                                                         config,
                                                         this,
                                                         taskRequestorBase,
                                                         taskManager,
                                                         vsConn,
                                                         1);
         }

         return retTaskExecuteScript;
      }

      /**
       * The createTaskExecuteScript() method create and return
       * the TaskExecuteScript object 
       * @param script               script to be executed.            
       * @param config               command config string, can be null    
       * @param taskManager          The manager instance 
       * @param connXml              Connection xml, used to create the vsConn 
       * @param sourceXmlInfo        Source xml information
       * @return TaskExecuteScript   Returns TaskExecuteScript instance.
       * @see TaskExecuteScript
       * @see Task
       */
      public TaskExecuteScript createTaskExecuteScript(string script,
                                                       string config,
                                                       TaskManager taskManager,
                                                       string connXml,
                                                       string sourceXmlInfo)
      {
         TaskExecuteScript retTaskExecuteScript = null;
         VSConnection vsConn = null;

         VSTrace.EnterIf(VSTrace.GetTraceSwitch(VSComponent.TaskCommon).TraceInfo);
         VSTrace.WriteLineIf(VSTrace.GetTraceSwitch(VSComponent.TaskCommon).TraceError, config);
         // Same trace code as the requestor overload, with 2 as the overload marker.
         VsaiDB2Trace.FncData(VSAITraceID.SQLT_VSAI_TaskServerDataAccess_createTaskExecuteScript, 2, config);

         if (connXml == null)
         {
            throw new System.ArgumentException("createTaskExecuteScript");
         }
         if (connXml.Length != 0)
         {
            VSProviderFactory factory = new VSProviderFactory();
            vsConn = factory.CreateConnection(connXml);
         }
         else
         {
            throw new System.ArgumentException("createTaskExecuteScript");
         }

         // A null connection from the factory gives a null result rather than an exception.
         if (vsConn != null)
         {
            retTaskExecuteScript = new TaskExecuteScript(script, 
                                                         config,
                                                         this,
                                                         taskManager,
                                                         vsConn,
                                                         1);
         }

         return retTaskExecuteScript;
      }

      /// <summary>
      /// Runs a stored procedure. Both the settings and their RunRtnCommand must be present before
      /// any task is built.
      /// </summary>
      public TaskExecuteRoutine createTaskExecuteProcedure(
         RuntimeSettingsRoutine settings,
         TaskRequestorBase taskRequestorBase,
         TaskManager taskManager,
         VSConnection vsConn)
      {
         TaskExecuteRoutine retTaskExecuteProcedure = null;

         // A missing RunRtnCommand is treated the same as missing settings, because the routine
         // task has nothing to run without it.
         if (settings == null || settings.RunRtnCommand == null || vsConn == null)
         {
            throw new System.ArgumentException("createTaskExecuteProcedure");
         }
         try
         {
            retTaskExecuteProcedure = new TaskExecuteRoutine(ObjectType.ObjectProcedure,
                                                  settings,
                                                  this,
                                                  taskRequestorBase,
                                                  taskManager,
                                                  vsConn,
                                                  0);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskExecuteProcedure == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskExecuteProcedure;
      }

      public TaskExecuteRoutine createTaskExecuteProcedure(
         RuntimeSettingsRoutine settings,
         TaskManager taskManager,
         VSConnection vsConn)
      {
         // Defaults to honouring the timeout; use the four-argument overload to ignore it.
         return createTaskExecuteProcedure(settings, taskManager, vsConn, false);
      }

      /// <summary>
      /// bIgnoreTimeout is passed straight to the routine task; this overload takes no requestor.
      /// </summary>
      public TaskExecuteRoutine createTaskExecuteProcedure(
         RuntimeSettingsRoutine settings,
         TaskManager taskManager,
         VSConnection vsConn,
      bool bIgnoreTimeout)
      {
         TaskExecuteRoutine retTaskExecuteProcedure = null;

         if (settings == null || settings.RunRtnCommand == null || vsConn == null)
         {
            throw new System.ArgumentException("createTaskExecuteProcedure");
         }
         try
         {
            retTaskExecuteProcedure = new TaskExecuteRoutine(ObjectType.ObjectProcedure,
                                                  settings,
                                                  this,
                                                  taskManager,
                                                  vsConn,
                                                  0,
                                                  bIgnoreTimeout);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskExecuteProcedure == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskExecuteProcedure;
      }

      /// <summary>
      /// Scalar and table UDFs share TaskExecuteRoutine; only the ObjectType passed to it differs.
      /// </summary>
      public TaskExecuteRoutine createTaskExecuteScalarUDF(
         RuntimeSettingsRoutine settings,
         TaskManager taskManager,
         VSConnection vsConn)
      {
         TaskExecuteRoutine retTaskExecuteScalarUDF = null;

         if (settings == null || settings.RunRtnCommand == null || vsConn == null)
         {
            throw new System.ArgumentException("createTaskExecuteScalarUDF");
         }
         try
         {
            retTaskExecuteScalarUDF = new TaskExecuteRoutine(ObjectType.ObjectScalarUDF,
                                                  settings,
                                                  this,
                                                  taskManager,
                                                  vsConn,
                                                  0);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskExecuteScalarUDF == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskExecuteScalarUDF;
      }

      /// <summary>
      /// Same checks as the scalar UDF factory, using ObjectType.ObjectTableUDF.
      /// </summary>
      public TaskExecuteRoutine createTaskExecuteTableUDF(
         RuntimeSettingsRoutine settings,
         TaskManager taskManager,
         VSConnection vsConn)
      {
         TaskExecuteRoutine retTaskExecuteTableUDF = null;

         if (settings == null || settings.RunRtnCommand == null || vsConn == null)
         {
            throw new System.ArgumentException("createTaskExecuteTableUDF");
         }
         try
         {
            retTaskExecuteTableUDF = new TaskExecuteRoutine(ObjectType.ObjectTableUDF,
                                                  settings,
                                                  this,
                                                  taskManager,
                                                  vsConn,
                                                  0);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskExecuteTableUDF == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskExecuteTableUDF;
      }


      /// <summary>
      /// Reformats both names in place with SQLIdentifierFormatter. Callers pass them by ref, so
      /// the cleaned names are what reach the task constructors.
      /// </summary>
      private void CleanDelimitedName(ref string schemaName, ref string unqName)
      {
         SQLIdentifierFormatter.FormatSingleQuotedNameForObject(ref schemaName);         
         SQLIdentifierFormatter.FormatSingleQuotedNameForObject(ref unqName);         
      }

      /**
       * The createTaskGetProcedureSource() method creates and returns
       * the TaskGetProcedureSource object for the given VSConnection.
       *         
       * @param schemaName              The procedure schema name            
       * @param uniqueName              The procedure unique name            
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetProcedureSource Returns TaskGetProcedureSource instance.
       * @see TaskGetProcedureSource
       * 
       * 
       * @see Task
       */
      public TaskGetProcedureSource createTaskGetProcedureSource(
                                                        string schemaName, 
                                                        string uniqueName,
                                                        TaskManager taskManager,
                                                        VSConnection vsConn)
      {
         TaskGetProcedureSource retTaskGetProcedureSource = null;

         // Empty names are rejected along with null ones. The check runs before
         // CleanDelimitedName, so the names are validated in their raw form.
         if (schemaName == null || schemaName.Length == 0 ||
             uniqueName == null || uniqueName.Length == 0 ||
             vsConn == null)          
         {
            throw new System.ArgumentException("createTaskGetProcedureSource");
         }
         try
         {
            // The names are cleaned inside the try block, so a formatter failure also surfaces as
            // a "Task creation failed" TaskException.
            CleanDelimitedName(ref schemaName, ref uniqueName);
            retTaskGetProcedureSource = new TaskGetProcedureSource(
                                                             schemaName, 
                                                             uniqueName,
                                                             this,
                                                             taskManager,
                                                             vsConn,
                                                             16);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskGetProcedureSource == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskGetProcedureSource;
      }                                     

      /**
       * The createTaskGetProcedureSource() method creates and returns
       * the TaskGetProcedureSource object for the given VSConnection.
       *         
       * @param schemaName              The procedure schema name            
       * @param uniqueName              The procedure unique name            
       * @param version                 The version name of the given procedure  
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetProcedureSource Returns TaskGetProcedureSource instance.
       * @see TaskGetProcedureSource
       * 
       * 
       * @see Task
       */
      public TaskGetProcedureSource createTaskGetProcedureSource(
                                                        string schemaName, 
                                                        string uniqueName,
                                                        string version,
                                                        TaskManager taskManager,
                                                        VSConnection vsConn)
      {
         TaskGetProcedureSource retTaskGetProcedureSource = null;

         if (schemaName == null || schemaName.Length == 0 ||
             uniqueName == null || uniqueName.Length == 0 ||
             vsConn == null)          
         {
            throw new System.ArgumentException("createTaskGetProcedureSource");
         }
         try
         {
            CleanDelimitedName(ref schemaName, ref uniqueName);
            // The extra true argument goes with the version overload of this constructor.
            retTaskGetProcedureSource = new TaskGetProcedureSource(
                                                             schemaName, 
                                                             uniqueName,
                                                             version,
                                                             true,
                                                             this,
                                                             taskManager,
                                                             vsConn,
                                                             16);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskGetProcedureSource == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskGetProcedureSource;
      }                                     

      /**
       * The createTaskGetFuncSource() method creates and returns
       * the TaskGetFuncSource object for the given VSConnection.
       *         
       * @param schemaName              The procedure schema name            
       * @param uniqueName              The procedure unique name            
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetFuncSource Returns TaskGetFuncSource instance.
       * @see TaskGetFuncSource
       * 
       * @see Task
       */
      public TaskGetFuncSource createTaskGetFuncSource(
                                                        string schemaName, 
                                                        string uniqueName,
                                                        TaskManager taskManager,
                                                        VSConnection vsConn)
      {
         TaskGetFuncSource retTaskGetFuncSource = null;

         if (schemaName == null || schemaName.Length == 0 ||
             uniqueName == null || uniqueName.Length == 0 ||
             vsConn == null)          
         {
            throw new System.ArgumentException("createTaskGetFuncSource");
         }
         try
         {
            // Unlike the procedure source factories, the function source factories do not clean
            // the names before building the task.
            retTaskGetFuncSource = new TaskGetFuncSource(
                                                        schemaName, 
                                                        uniqueName,
                                                        this,
                                                        taskManager,
                                                        vsConn,
                                                        16);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskGetFuncSource == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskGetFuncSource;
      }                                     


      /**
       * The createTaskGetProcedureSource() method creates and returns
       * the TaskGetProcedureSource object for the given VSConnection.
       *         
       * @param schemaName              The procedure schema name            
       * @param uniqueName              The procedure unique name            
       * @param taskRequestorBase       The task request object raising this task.
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetProcedureSource Returns TaskGetProcedureSource instance.
       * @see TaskGetProcedureSource
       * @see Task
       */
      public TaskGetProcedureSource createTaskGetProcedureSource(
                                                        string schemaName, 
                                                        string uniqueName,
                                                        TaskRequestorBase taskRequestorBase,
                                                        TaskManager taskManager,
                                                        VSConnection vsConn)
      {
         TaskGetProcedureSource retTaskGetProcedureSource = null;

         if (schemaName == null || schemaName.Length == 0 ||
             uniqueName == null || uniqueName.Length == 0 ||
             vsConn == null)          
         {
            throw new System.ArgumentException("createTaskGetProcedureSource");
         }
         try
         {
            CleanDelimitedName(ref schemaName, ref uniqueName);
            // The requestor overloads pass 0 as the trailing number, where the overloads without a
            // requestor pass 16.
            retTaskGetProcedureSource = new TaskGetProcedureSource(
                                                             schemaName, 
                                                             uniqueName,
                                                             this,
                                                             taskRequestorBase,
                                                             taskManager,
                                                             vsConn,
                                                             0);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskGetProcedureSource == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskGetProcedureSource;
      }                                     

      /**
       * The createTaskGetProcedureSource() method creates and returns
       * the TaskGetProcedureSource object for the given VSConnection.
       *         
       * @param schemaName              The procedure schema name            
       * @param uniqueName              The procedure unique name            
       * @param version                 The version name of the given procedure  
       * @param taskRequestorBase       The task request object raising this task.
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetProcedureSource Returns TaskGetProcedureSource instance.
       * @see TaskGetProcedureSource
       * @see Task
       */
      public TaskGetProcedureSource createTaskGetProcedureSource(
                                                        string schemaName, 
                                                        string uniqueName,
                                                        string version,
                                                        TaskRequestorBase taskRequestorBase,
                                                        TaskManager taskManager,
                                                        VSConnection vsConn)
      {
         TaskGetProcedureSource retTaskGetProcedureSource = null;

         if (schemaName == null || schemaName.Length == 0 ||
             uniqueName == null || uniqueName.Length == 0 ||
             vsConn == null)          
         {
            throw new System.ArgumentException("createTaskGetProcedureSource");
         }
         try
         {
            CleanDelimitedName(ref schemaName, ref uniqueName);
            retTaskGetProcedureSource = new TaskGetProcedureSource(
                                                             schemaName, 
                                                             uniqueName,
                                                             version,
                                                             true,
                                                             this,
                                                             taskRequestorBase,
                                                             taskManager,
                                                             vsConn,
                                                             0);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskGetProcedureSource == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskGetProcedureSource;
      }                                     

      /**
       * The createTaskGetFuncSource() method creates and returns
       * the TaskGetFuncSource object for the given VSConnection.
       *         
       * @param schemaName              The procedure schema name            
       * @param uniqueName              The procedure unique name            
       * @param taskRequestorBase       The task request object raising this task.
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetFuncSource      Returns TaskGetFuncSource instance.
       * @see TaskGetFuncSource
       * @see Task
       */
      public TaskGetFuncSource createTaskGetFuncSource(
                                                        string schemaName, 
                                                        string uniqueName,
                                                        TaskRequestorBase taskRequestorBase,
                                                        TaskManager taskManager,
                                                        VSConnection vsConn)
      {
         TaskGetFuncSource retTaskGetFuncSource = null;

         if (schemaName == null || schemaName.Length == 0 ||
             uniqueName == null || uniqueName.Length == 0 ||
             vsConn == null)          
         {
            throw new System.ArgumentException("createTaskGetFuncSource");
         }
         try
         {
            retTaskGetFuncSource = new TaskGetFuncSource(
                                                             schemaName, 
                                                             uniqueName,
                                                             this,
                                                             taskRequestorBase,
                                                             taskManager,
                                                             vsConn,
                                                             0);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskGetFuncSource == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskGetFuncSource;
      }                                     

      /**
       * The createTaskGetObjects () method  and return
       * the TaskGetSchemas object for the given connection.
       *         
       * @param vsDbProviderObject      The entity object:  vsConn.TablesFolderProvider, 
       *                                vsConn.ViewsFolderProvider, vsConn.ProceduresFolderProvider, 
       *                                vsConn.SchemaObjectProvider, vsConn.TriggerObjectProvider, 
       *                                vsConn.TablespaceObjectProvider, vsConn.PrivilegeUserObjectProvider, 
       *                                vsConn.PrivilegeGroupObjectProvider, vsConn.UniqueKeysObjectProvider, 
       *                                vsConn.ForeignKeysObjectProvider, vsConn.PrimaryKeysObjectProvider, 
       *                                vsConn.ConstraintsObjectProvider, vsConn.IndexObjectProvider which will 
       *                                invoke the initialize method. 
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetSchemas         Returns TaskGetSchemas instance.
       * @see TaskGetSchemas
       * @see Task
       */
      private TaskGetObjects createTaskGetObjects (
                                       VSDbProviderObjectBase vsDbProviderObject,
                                       TaskRequestorBase taskRequestorBase,
                                       TaskManager taskManager,
                                       VSConnection vsConn)
      {
         // Shared by the list factories below. The provider object picks which kind of database
         // object is listed.
         TaskGetObjects retTaskGetObjects = null;

         // A null provider is rejected here, so a connection whose folder provider is unset fails
         // at this point rather than inside the task.
         if (vsConn == null || vsDbProviderObject == null)
         {
            throw new System.ArgumentException("createTaskGetObjects");
         }
         try
         {
            retTaskGetObjects = new TaskGetObjects(
                                                   vsDbProviderObject,
                                                   this,
                                                   taskRequestorBase,
                                                   taskManager,
                                                   vsConn,
                                                   8);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskGetObjects == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskGetObjects;
      }                                     

      /**
       * The createTaskGetObjects () method  and return
       * the TaskGetSchemas object for the given connection.
       *         
       * @param vsDbProviderObject      The entity object:  vsConn.TablesFolderProvider, 
       *                                vsConn.ViewsFolderProvider, vsConn.ProceduresFolderProvider, 
       *                                vsConn.SchemaObjectProvider, vsConn.TriggerObjectProvider, 
       *                                vsConn.TablespaceObjectProvider, vsConn.PrivilegeUserObjectProvider, 
       *                                vsConn.PrivilegeGroupObjectProvider, vsConn.UniqueKeysObjectProvider,  
       *                                vsConn.ForeignKeysObjectProvider, vsConn.PrimaryKeysObjectProvider, 
       *                                vsConn.ConstraintsObjectProvider, vsConn.IndexObjectProvider which will 
       *                                invoke the initialize method. 
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetSchemas         Returns TaskGetSchemas instance.
       * @see TaskGetSchemas
       * @see Task
       */
      private TaskGetObjects createTaskGetObjects(
                                       VSDbProviderObjectBase vsDbProviderObject,
                                       TaskManager taskManager,
                                       VSConnection vsConn)
      {
         TaskGetObjects retTaskGetObjects = null;

         if (vsConn == null || vsDbProviderObject == null)
         {
            throw new System.ArgumentException("createTaskGetObjects");
         }
         try
         {
            retTaskGetObjects = new TaskGetObjects(
                                                   vsDbProviderObject,
                                                   this,
                                                   taskManager,
                                                   vsConn,
                                                   8);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskGetObjects == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskGetObjects;
      }    

      /**
       * The createTaskGetObjectDetails () method  and return
       * the TaskGetSchemaDetails object for the given connection.
       *         
       * @param schemaName              The schema name            
       * @param uniqueName              The object name            
       * @param vsDbProviderObject      The entity object:  vsConn.TablesFolderProvider, 
       *                                vsConn.ViewsFolderProvider, vsConn.ProceduresFolderProvider, 
       *                                vsConn.SchemaObjectProvider, vsConn.TriggerObjectProvider, 
       *                                vsConn.TablespaceObjectProvider, vsConn.PrivilegeUserObjectProvider, 
       *                                vsConn.PrivilegeGroupObjectProvider, vsConn.UniqueKeysObjectProvider,  
       *                                vsConn.ForeignKeysObjectProvider, vsConn.PrimaryKeysObjectProvider, 
       *                                vsConn.ConstraintsObjectProvider, vsConn.IndexObjectProvider which will 
       *                                invoke the initialize method. 
       * @param taskManager             The manager instance 
       * @param vsConn               The core connection <s_connection> object
       * @return TaskGetSchemas Returns TaskGetSchemas instance.
       * @see TaskGetSchemas
       * @see Task
       */
      private TaskGetObjectDetails createTaskGetObjectDetails(string schemaName, 
                                                              string uniqueName,
                                                              VSDbProviderObjectBase vsDbProviderObject,
                                                              TaskRequestorBase taskRequestorBase,
                                                              TaskManager taskManager,
                                                              VSConnection vsConn)
      {
         // Shared by the detail factories. The names must be non-empty, and callers clean them
         // before this point.
         TaskGetObjectDetails retTaskGetObjectDetails = null;

         if (schemaName == null ||
             uniqueName == null ||
             schemaName.Length == 0 ||
             uniqueName.Length == 0 ||
             vsDbProviderObject == null ||
             vsConn == null)
         {
            throw new System.ArgumentException("createTaskGetObjectDetails");
         }
         try
         {
            retTaskGetObjectDetails = new TaskGetObjectDetails(
                                                         schemaName, 
                                                         uniqueName, 
                                                         vsDbProviderObject,
                                                         this,
                                                         taskRequestorBase,
                                                         taskManager,
                                                         vsConn,
                                                         7);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskGetObjectDetails == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskGetObjectDetails;
      }

      /**
       * The createTaskGetObjectDetails () method  and return
       * the TaskGetSchemaDetails object for the given connection.
       *         
       * @param schemaName              The schema name            
       * @param uniqueName              The object name            
       * @param vsDbProviderObject      The entity object:  vsConn.TablesFolderProvider, 
       *                                vsConn.ViewsFolderProvider, vsConn.ProceduresFolderProvider, 
       *                                vsConn.SchemaObjectProvider, vsConn.TriggerObjectProvider, 
       *                                vsConn.TablespaceObjectProvider, vsConn.PrivilegeUserObjectProvider, 
       *                                vsConn.PrivilegeGroupObjectProvider, vsConn.UniqueKeysObjectProvider,  
       *                                vsConn.ForeignKeysObjectProvider, vsConn.PrimaryKeysObjectProvider, 
       *                                vsConn.ConstraintsObjectProvider, vsConn.IndexObjectProvider which will 
       *                                invoke the initialize method. 
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetSchemas         Returns TaskGetSchemas instance.
       * @see TaskGetSchemas
       * @see Task
       */
      private TaskGetObjectDetails createTaskGetObjectDetails(string schemaName, 
                                                              string uniqueName,
                                                              VSDbProviderObjectBase vsDbProviderObject,
                                                              TaskManager taskManager,
                                                              VSConnection vsConn)
      {
         TaskGetObjectDetails retTaskGetObjectDetails = null;

         if (schemaName == null ||
             uniqueName == null ||
             schemaName.Length == 0 ||
             uniqueName.Length == 0 ||
             vsDbProviderObject == null ||
             vsConn == null)
         {
            throw new System.ArgumentException("createTaskGetObjectDetails");
         }
         try
         {
            retTaskGetObjectDetails = new TaskGetObjectDetails(
                                                         schemaName, 
                                                         uniqueName, 
                                                         vsDbProviderObject,
                                                         this,
                                                         taskManager,
                                                         vsConn,
                                                         7);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskGetObjectDetails == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskGetObjectDetails;
      }

      /**
       * The createTaskGetObjectsDetails () method  and return
       * the TaskGetSchemaDetails object for the given connection.
       *         
       * @param vsDbProviderObject      The entity object:  vsConn.TablesFolderProvider, 
       *                                vsConn.ViewsFolderProvider, vsConn.ProceduresFolderProvider, 
       *                                vsConn.SchemaObjectProvider, vsConn.TriggerObjectProvider, 
       *                                vsConn.TablespaceObjectProvider, vsConn.PrivilegeUserObjectProvider, 
       *                                vsConn.PrivilegeGroupObjectProvider, vsConn.UniqueKeysObjectProvider,  
       *                                vsConn.ForeignKeysObjectProvider, vsConn.PrimaryKeysObjectProvider, 
       *                                vsConn.ConstraintsObjectProvider, vsConn.IndexObjectProvider which will 
       *                                invoke the initialize method. 
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetSchemas         Returns TaskGetSchemas instance.
       * @see TaskGetSchemas
       * @see Task
       */
      internal TaskGetObjectsDetails createTaskGetObjectsDetails(
         VSDbProviderObjectBase vsDbProviderObject,
         TaskManager taskManager,
         VSConnection vsConn)
      {
         // Builds a details task for every object of the provider, with no schema or object name.
         TaskGetObjectsDetails retTaskGetObjectsDetails = null;

         if (vsConn == null || vsDbProviderObject == null)
         {
            throw new System.ArgumentException("createTaskGetObjectsDetails");
         }
         try
         {
            retTaskGetObjectsDetails = new TaskGetObjectsDetails(
                                                         vsDbProviderObject,
                                                         this,
                                                         taskManager,
                                                         vsConn,
                                                         7);

         }
         catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         }

         if (retTaskGetObjectsDetails == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskGetObjectsDetails;
      }

      /**
       * The createTaskGetTables () method  and return
       * the TaskGetTables object for the given connection.
       *         
       * @param taskRequestorBase       The task request object raising this task.
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetTables          Returns TaskGetTables instance.
       * @see TaskGetTables
       * @see Task
       */
      public TaskGetObjects createTaskGetTables(
                                       TaskRequestorBase taskRequestorBase,
                                       TaskManager taskManager,
                                       VSConnection vsConn)
      {
         return createTaskGetObjects(vsConn.TablesFolderProvider, 
                                     taskRequestorBase,
                                     taskManager, 
                                     vsConn);
      }                                     

      /**
       * The createTaskGetTables () method  and return
       * the TaskGetTables object for the given connection.
       *         
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetTables          Returns TaskGetTables instance.
       * @see TaskGetTables
       * @see Task
       */
      public TaskGetObjects createTaskGetTables(
                                       TaskManager taskManager,
                                       VSConnection vsConn)
      {
         return createTaskGetObjects(vsConn.TablesFolderProvider, 
                                     taskManager, 
                                     vsConn);
      }                                     

      /**
       * The createTaskGetSchemas () method  and return
       * the TaskGetSchemas object for the given connection.
       *         
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetSchemas         Returns TaskGetSchemas instance.
       * @see TaskGetSchemas
       * @see Task
       */
      public TaskGetObjects createTaskGetSchemas(
                                       TaskManager taskManager,
                                       VSConnection vsConn)
      {
         return createTaskGetObjects(vsConn.SchemaObjectProvider, 
                                     taskManager, 
                                     vsConn);
      }                                     

      /**
       * The createTaskGetTablespaces () method  and return
       * the TaskGetTables object for the given connection.
       *         
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetTables          Returns TaskGetTables instance.
       * @see TaskGetTables
       * @see Task
       */
      public TaskGetObjects createTaskGetTablespaces(
                                       TaskManager taskManager,
                                       VSConnection vsConn)
      {
         return createTaskGetObjects(vsConn.TablespaceObjectProvider, 
                                     taskManager, 
                                     vsConn);
      }                                     

      /**
       * The createTaskGetPrivUsers () method  and return
       * the TaskGetPrivUsers object for the given connection.
       *         
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetPrivUsers          Returns TaskGetPrivUsers instance.
       * @see TaskGetPrivUsers
       * @see Task
       */
      public TaskGetObjects createTaskGetPrivUsers(
                                       TaskManager taskManager,
                                       VSConnection vsConn)
      {
         return createTaskGetObjects(vsConn.PrivilegeUserObjectProvider, 
                                     taskManager, 
                                     vsConn);
      }                                     

      /**
       * The createTaskGetPrivGroups () method  and return
       * the TaskGetPrivGroups object for the given connection.
       *         
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetPrivGroups      Returns TaskGetPrivGroups instance.
       * @see TaskGetPrivGroups
       * @see Task
       */
      public TaskGetObjects createTaskGetPrivGroups(
                                       TaskManager taskManager,
                                       VSConnection vsConn)
      {
         return createTaskGetObjects(vsConn.PrivilegeGroupObjectProvider, 
                                     taskManager, 
                                     vsConn);
      }                                     

      /**
       * The createTaskGetViews () method  and return
       * the TaskGetTables object for the given connection.
       *         
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetTables          Returns TaskGetTables instance.
       * @see TaskGetTables
       * @see Task
       */
      public TaskGetObjects createTaskGetViews(
                                       TaskManager taskManager,
                                       VSConnection vsConn)
      {
         return createTaskGetObjects(vsConn.ViewsFolderProvider, 
                                     taskManager, 
                                     vsConn);
      }                                     

      /**
       * The createTaskGetProcs () method  and return
       * the TaskGetTables object for the given connection.
       *         
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetTables          Returns TaskGetTables instance.
       * @see TaskGetTables
       * @see Task
       */
      public TaskGetObjects createTaskGetProcs(
                                       TaskManager taskManager,
                                       VSConnection vsConn)
      {
         return createTaskGetObjects(vsConn.ProceduresFolderProvider, 
                                     taskManager, 
                                     vsConn);
      }   

      /***********************************************************
       * The createTaskGetFuncs () method  and return
       * the TaskGetTables object for the given connection.
       *                  
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetTables       Returns TaskGetTables instance.
       * @see TaskGetTables
       * @see Task
       * @see <h_common.cs>
       */
      public TaskGetObjects createTaskGetFuncs(
                                       TaskManager taskManager,
                                       VSConnection vsConn)
      {
         return createTaskGetObjects(vsConn.FuncFolderProvider, 
                                     taskManager, 
                                     vsConn);
      }  
     
      /**
       * The createTaskGetTableDetails () method  and return
       * the TaskGetTableDetails object for the given connection.
       *         
       * @param                         The name of the schema
       * @param                         The name of the object to be for Details.
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetTableDetails    Returns TaskGetTableDetails instance.
       * @see TaskGetTableDetails
       * @see Task
       */
      public TaskGetObjectDetails createTaskGetTableDetails(string schemaName, 
                                                            string uniqueName,
                                                            TaskManager taskManager,
                                                            VSConnection vsConn)
      {
         // The names are cleaned before the null and empty checks in the helper, so a null name
         // reaches the formatter first.
         CleanDelimitedName(ref schemaName, ref uniqueName);
         return createTaskGetObjectDetails(schemaName, 
                                     uniqueName,
                                     vsConn.TablesFolderProvider, 
                                     taskManager, 
                                     vsConn);
      }                                     

      /**
       * The createTaskGetViewDetails () method  and return
       * the TaskGetViewDetails object for the given connection.
       *         
       * @param                         The name of the schema
       * @param                         The name of the object to be for Details.
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetViewDetails    Returns TaskGetTableDetails instance.
       * @see TaskGetTableDetails
       * 
       * @see Task
       */
      public TaskGetObjectDetails createTaskGetViewDetails(string schemaName, 
                                                           string uniqueName,
                                                           TaskManager taskManager,
                                                           VSConnection vsConn)
      {
         CleanDelimitedName(ref schemaName, ref uniqueName);
         return createTaskGetObjectDetails(schemaName, 
                                     uniqueName,
                                     vsConn.ViewsFolderProvider, 
                                     taskManager, 
                                     vsConn);
      }                                     

      /**
       * The createTaskGetProcDetails () method  and return
       * the TaskGetProcDetails object for the given connection.
       *         
       * @param                         The name of the schema
       * @param                         The name of the object to be for Details.
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetProcDetails     Returns TaskGetTableDetails instance.
       * @see TaskGetTableDetails
       * 
       * 
       * @see Task
       */
      public TaskGetObjectDetails createTaskGetProcDetails(string schemaName, 
                                                           string uniqueName,
                                                           TaskManager taskManager,
                                                           VSConnection vsConn)
      {
         CleanDelimitedName(ref schemaName, ref uniqueName);
         return createTaskGetObjectDetails(schemaName, 
                                     uniqueName,
                                     vsConn.ProceduresFolderProvider, 
                                     taskManager, 
                                     vsConn);
      }                                     

      /*
       * The createTaskGetFuncDetails() method  and return
       * the TaskGetFuncDetails object for the given connection.
       *         
       * @param                         The name of the schema
       * @param                         The name of the object to be for Details.
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetFuncDetails     Returns TaskGetTableDetails instance.
       * @see TaskGetTableDetails
       * @see Task
       */
      public TaskGetObjectDetails createTaskGetFuncDetails(string schemaName, 
                                                           string uniqueName,
                                                           TaskManager taskManager,
                                                           VSConnection vsConn)
      {
         CleanDelimitedName(ref schemaName, ref uniqueName);
         return createTaskGetObjectDetails(schemaName, 
                                     uniqueName,
                                     vsConn.FuncFolderProvider, 
                                     taskManager, 
                                     vsConn);
      }                                     

      /**
       * The createTaskBatchExec () method  and return
       * the TaskBatchExec object for the given connection.
       *         
       * @param tasks                   A list of tasks to be executed as batch         
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskBatchExec           Returns TaskBatchExec instance.
       * @see TaskBatchExec
       * 
       */
      public TaskBatchExec createTaskBatchExec(List<Task> tasks, 
                                                     TaskManager taskManager,
                                                     VSConnection vsConn)
      {
         TaskBatchExec retTaskBatchExec = null;

         // A batch needs at least one task. An empty list is rejected the same way as a null one.
         if (vsConn == null || tasks == null || tasks.Count == 0)
         {
            throw new System.ArgumentException("createTaskBatchExec");
         }
         try
         {
            retTaskBatchExec = new TaskBatchExec(
                                                tasks,
                                                this,
                                                taskManager,
                                                vsConn,
                                                15);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskBatchExec == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskBatchExec;
      }                                     

      /**
       * The createTaskGetTriggers () method  and return
       * the TaskGetTriggerDetails object for the given connection.
       *         
       * @param                         The name of the schema
       * @param                         The name of the object to be for Details.
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetTriggerDetails     Returns TaskGetTableDetails instance.
       * @see TaskGetTableDetails
       * @see Task
       */
      public TaskGetObjectDetails createTaskGetTriggers(string schemaName, 
                                                        string uniqueName,
                                                        TaskManager taskManager,
                                                        VSConnection vsConn)
      {
         CleanDelimitedName(ref schemaName, ref uniqueName);
         return createTaskGetObjectDetails(schemaName, 
                                     uniqueName,
                                     vsConn.TriggerObjectProvider, 
                                     taskManager, 
                                     vsConn);
      }                                     

      /**
       * The createTaskGetIndexes () method  and return
       * the TaskGetTables object for the given connection.
       *         
       * @param                         The name of the schema
       * @param                         The name of the object to be for Details.
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetTables          Returns TaskGetTables instance.
       * @see TaskGetTables
       * @see Task
       */
      public TaskGetObjectDetails createTaskGetIndexes(string schemaName, 
                                                string uniqueName,
                                                TaskManager taskManager,
                                                VSConnection vsConn)
      {
         CleanDelimitedName(ref schemaName, ref uniqueName);
         return createTaskGetObjectDetails(schemaName, 
                                     uniqueName,
                                     vsConn.IndexObjectProvider, 
                                     taskManager, 
                                     vsConn);
      }                                     


      /**
       * The createTaskGetPrimaryKeys () method  and return
       * the TaskGetTables object for the given connection.
       *         
       * @param                         The name of the schema
       * @param                         The name of the object to be for Details.
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetTables          Returns TaskGetTables instance.
       * @see TaskGetTables
       * @see Task
       */
      public TaskGetObjectDetails createTaskGetPrimaryKeys(string schemaName, 
                                                    string uniqueName,
                                                    TaskManager taskManager,
                                                    VSConnection vsConn)
      {
         // Unlike the sibling key and constraint factories, the names are passed on here without
         // CleanDelimitedName.
         return createTaskGetObjectDetails(schemaName, 
                                     uniqueName,
                                     vsConn.PrimaryKeysObjectProvider, 
                                     taskManager, 
                                     vsConn);
      }                                     
      /**
       * The createTaskGetForeignKeys () method  and return
       * the TaskGetTables object for the given connection.
       *         
       * @param                         The name of the schema
       * @param                         The name of the object to be for Details.
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetTables          Returns TaskGetTables instance.
       * @see TaskGetTables
       * @see Task
       */
      public TaskGetObjectDetails createTaskGetForeignKeys(string schemaName, 
                                                           string uniqueName,
                                                           TaskManager taskManager,
                                                           VSConnection vsConn)
      {
         CleanDelimitedName(ref schemaName, ref uniqueName);
         return createTaskGetObjectDetails(schemaName, 
                                     uniqueName,
                                     vsConn.ForeignKeysObjectProvider, 
                                     taskManager, 
                                     vsConn);
      }                                     
      /**
       * The createTaskGetConstraints () method  and return
       * the TaskGetTables object for the given connection.
       *         
       * @param                         The name of the schema
       * @param                         The name of the object to be for Details.
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetTables          Returns TaskGetTables instance.
       * @see TaskGetTables
       * @see Task
       */
      public TaskGetObjectDetails createTaskGetConstraints(string schemaName, 
                                                    string uniqueName,
                                                    TaskManager taskManager,
                                                    VSConnection vsConn)
      {
         CleanDelimitedName(ref schemaName, ref uniqueName);
         return createTaskGetObjectDetails(schemaName, 
                                     uniqueName,
                                     vsConn.ConstraintsObjectProvider, 
                                     taskManager, 
                                     vsConn);
      }                                     
      /**
       * The createTaskGetUniqueKeys () method  and return
       * the TaskGetTables object for the given connection.
       *         
       * @param                         The name of the schema
       * @param                         The name of the object to be for Details.
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskGetTables          Returns TaskGetTables instance.
       * @see TaskGetTables
       * @see Task
       */
      public TaskGetObjectDetails createTaskGetUniqueKeys(string schemaName, 
                                                    string uniqueName,
                                                    TaskManager taskManager,
                                                    VSConnection vsConn)
      {
         CleanDelimitedName(ref schemaName, ref uniqueName);
         return createTaskGetObjectDetails(schemaName, 
                                     uniqueName,
                                     vsConn.UniqueKeysObjectProvider, 
                                     taskManager, 
                                     vsConn);
      }                                     

      /**
       * The createTaskExecuteTable() method create and return
       * the TaskExecuteTable object for the given VSConnection.
       *         
       * @param schemaName              The table schema name            
       * @param uniqueName              The table unique name                       
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskExecuteTable       Returns TaskExecuteTable instance.
       * @see TaskExecuteTable
       * @see Task
       */
      public TaskExecuteTable createTaskExecuteTable(
                                                   string schemaName, 
                                                   string uniqueName,
                                                   TaskManager taskManager,
                                                   VSConnection vsConn)
      {
         // The table and view data factories do not check for null or empty names or a null
         // connection themselves; any such failure comes from the formatter or the task
         // constructor, wrapped in a TaskException.
         TaskExecuteTable retExecute = null;

         CleanDelimitedName(ref schemaName, ref uniqueName);
         try
         {
            retExecute = new TaskExecuteTable(
                                             schemaName, 
                                             uniqueName,
                                             this,
                                             taskManager,
                                             vsConn,
                                             2);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retExecute == null)
         {
            throw new TaskException("Task is null");
         }
         return retExecute;
      }                                     

      /**
       * The createTaskExecuteTable() method create and return
       * the TaskExecuteTable object for the given VSConnection.
       *         
       * @param schemaName              The table schema name  
       * @param tableName               The table for the query                           
       * @param sql                     The SQL query                       
       * @param taskManager             The manager instance 
       * @param vsConn               The core connection <s_connection> object
       * @return TaskExecuteTable        Returns TaskExecuteTable instance.
       * @see TaskExecuteTable
       * @see Task
       */
      public TaskExecuteTable createTaskExecuteTable(
                                                   string schemaName, 
                                                   string uniqueName,
                                                   string sql,
                                                   TaskManager taskManager,
                                                   VSConnection vsConn)
      {
         TaskExecuteTable retExecute = null;

         CleanDelimitedName(ref schemaName, ref uniqueName);
         try
         {
            retExecute = new TaskExecuteTable(
                                             schemaName, 
                                             uniqueName,
                                             sql,
                                             this,
                                             taskManager,
                                             vsConn,
                                             2);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retExecute == null)
         {
            throw new TaskException("Task is null");
         }
         return retExecute;
      }                                     

      /**
       * The createTaskExecuteTable() method create and return
       * the TaskExecuteTable object for the given VSConnection.
       *         
       * @param schemaName              The table schema name            
       * @param tablename               The table for the query                       
       * @param taskManager             The manager instance 
       * @param taskRequestorBase       The task request object raising this task.
       * @param vsConn               The core connection <s_connection> object
       * @return TaskExecuteTable        Returns TaskExecuteTable instance.
       * @see TaskExecuteTable
       * @see Task
       */
      public TaskExecuteTable createTaskExecuteTable(
                                                   string schemaName,
                                                   string uniqueName,
                                                   TaskManager taskManager,
                                                   TaskRequestorBase taskRequestorBase,
                                                   VSConnection vsConn)
      {
         TaskExecuteTable retExecute = null;

         CleanDelimitedName(ref schemaName, ref uniqueName);
         try
         {
            retExecute = new TaskExecuteTable(
                                             schemaName, 
                                             uniqueName,
                                             this,
                                             taskRequestorBase,
                                             taskManager,
                                             vsConn,
                                             2);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retExecute == null)
         {
            throw new TaskException("Task is null");
         }
         return retExecute;
      }                                     

      /**
       * The createTaskExecuteView() method create and return
       * the TaskExecuteTable object for the given connection.
       *         
       * @param schemaName              The view schema name            
       * @param uniqueName              The view unique for the query                        
       * @param sql                     The SQL query                       
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskExecuteView        Returns TaskExecuteView instance.
       * @see TaskExecuteView
       * 
       * @see Task
       */
      public TaskExecuteView createTaskExecuteView(
                                                   string schemaName,
                                                   string uniqueName,
                                                   string sql,
                                                   TaskManager taskManager,
                                                   VSConnection vsConn)
      {
         TaskExecuteView retExecute = null;

         CleanDelimitedName(ref schemaName, ref uniqueName);
         try
         {
            retExecute = new TaskExecuteView(
                                                schemaName, 
                                                uniqueName,
                                                sql,
                                                this,
                                                taskManager,
                                                vsConn,
                                                2);

         }
         catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retExecute == null)
         {
            throw new TaskException("Task is null");
         }
         return retExecute;
      }                                     

      /**
       * The createTaskExecuteView() method create and return
       * the TaskExecuteView object for the given connection.
       *         
       * @param schemaName              The view schema name            
       * @param uniqueName              The view unique name for the query                        
       * @param taskManager             The manager instance 
       * @param taskRequestorBase       The task request object raising this task.
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskExecuteView        Returns TaskExecuteView instance.
       * @see TaskExecuteView
       * @see Task
       */
      public TaskExecuteView createTaskExecuteView(
                                                   string schemaName,
                                                   string uniqueName,
                                                   TaskManager taskManager,
                                                   TaskRequestorBase taskRequestorBase,
                                                   VSConnection vsConn)
      {
         TaskExecuteView retExecute = null;

         CleanDelimitedName(ref schemaName, ref uniqueName);
         try
         {
            retExecute = new TaskExecuteView(
                                             schemaName, 
                                             uniqueName,
                                             this,
                                             taskRequestorBase,
                                             taskManager,
                                             vsConn,
                                             2);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retExecute == null)
         {
            throw new TaskException("Task is null");
         }
         return retExecute;
      }                                     

      /**
       * The createTaskUpdateTable() method create and return
       * the TaskUpdateTable object for the given vsconnection.
       *         
       * @param schemaName              The updated schema name            
       * @param uniqueName              The updated unique name            
       * @param dsToUpdate              The dataset object                       
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskUpdateTable        Returns TaskUpdateTable instance
       *
       * @see TaskUpdateTable 
       * @see Task
       * 
       */
      public TaskUpdateTable createTaskUpdateTable(
                                                   string schemaName, 
                                                   string uniqueName,
                                                   DataSet dsToUpdate,
                                                   TaskManager taskManager,
                                                   VSConnection vsConn)
      {
         TaskUpdateTable retTaskUpdateTable = null;

         CleanDelimitedName(ref schemaName, ref uniqueName);
         try
         {
            // The dataset is passed through without a null check.
            retTaskUpdateTable = new TaskUpdateTable(schemaName, 
                                                     uniqueName, 
                                                     dsToUpdate, 
                                                     this,
                                                     taskManager,
                                                     vsConn,
                                                     2);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskUpdateTable == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskUpdateTable;
      }                                     


      /**
       * The createTaskUpdateTable() method create and return
       * the TaskUpdateTable object for the given vsconnection.
       *         
       * @param schemaName              The updated schema name            
       * @param uniqueName              The updated unique name            
       * @param dsToUpdate              The dataset object  
       * @param sql                     The arbitrary sql to use for config                     
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskUpdateTable        Returns TaskUpdateTable instance
       *
       * @see TaskUpdateTable 
       * @see Task
       * 
       */
      public TaskUpdateTable createTaskUpdateTable(
                                                   string schemaName, 
                                                   string uniqueName,
                                                   DataSet dsToUpdate,
                                                   string sql,
                                                   TaskManager taskManager,
                                                   VSConnection vsConn)
      {
         TaskUpdateTable retTaskUpdateTable = null;

         CleanDelimitedName(ref schemaName, ref uniqueName);
         try
         {
            retTaskUpdateTable = new TaskUpdateTable(schemaName, 
                                                     uniqueName, 
                                                     dsToUpdate, 
                                                     sql,
                                                     this,
                                                     taskManager,
                                                     vsConn,
                                                     2);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskUpdateTable == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskUpdateTable;
      }  
      /**
       * The createTaskUpdateTable() method create and return
       * the TaskUpdateTable object for the given vsconnection.
       *         
       * @param schemaName              The updated schema name            
       * @param uniqueName              The updated unique name            
       * @param dsToUpdate              The dataset object  
       * @param taskManager             The manager instance 
       * @param taskRequestorBase       The task request object raising this task.
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskUpdateTable        Returns TaskUpdateTable instance
       *
       * @see TaskUpdateTable 
       * @see Task
       */
      public TaskUpdateTable createTaskUpdateTable(
                                                   string schemaName, 
                                                   string uniqueName,
                                                   DataSet dsToUpdate,
                                                   TaskManager taskManager,
                                                   TaskRequestorBase taskRequestorBase,
                                                   VSConnection vsConn)
      {
         TaskUpdateTable retTaskUpdateTable = null;

         CleanDelimitedName(ref schemaName, ref uniqueName);
         try
         {
            retTaskUpdateTable = new TaskUpdateTable(schemaName, 
                                                     uniqueName, 
                                                     dsToUpdate, 
                                                     this,
                                                     taskRequestorBase,
                                                     taskManager,
                                                     vsConn,
                                                     2);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskUpdateTable == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskUpdateTable;
      } 
  
      /**
       * The createTaskUpdateView() method create and return
       * the TaskUpdateView object for the given vsconnection.
       *         
       * @param schemaName              The updated schema name            
       * @param uniqueName              The updated unique name            
       * @param dsToUpdate              The dataset object  
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskUpdateView        Returns TaskUpdateView instance
       */
      public TaskUpdateView createTaskUpdateView(
                                                   string schemaName, 
                                                   string uniqueName,
                                                   DataSet dsToUpdate,
                                                   TaskManager taskManager,
                                                   VSConnection vsConn)
      {
         TaskUpdateView retTaskUpdateView = null;

         CleanDelimitedName(ref schemaName, ref uniqueName);
         try
         {
            retTaskUpdateView = new TaskUpdateView(schemaName, 
                                                   uniqueName, 
                                                   dsToUpdate, 
                                                   this,
                                                   taskManager,
                                                   vsConn,
                                                   2);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskUpdateView == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskUpdateView;
      }                                     

      /**
       * The createTaskUpdateView() method create and return
       * the TaskUpdateView object for the given vsconnection.
       *         
       * @param schemaName              The updated schema name            
       * @param uniqueName              The updated unique name            
       * @param dsToUpdate              The dataset object  
       * @param sql                     The arbitrary SQL 
       * @param taskManager             The manager instance 
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskUpdateView        Returns TaskUpdateView instance
       */
      public TaskUpdateView createTaskUpdateView(
                                                   string schemaName, 
                                                   string uniqueName,
                                                   DataSet dsToUpdate,
                                                   string sql,
                                                   TaskManager taskManager,
                                                   VSConnection vsConn)
      {
         TaskUpdateView retTaskUpdateView = null;

         CleanDelimitedName(ref schemaName, ref uniqueName);
         try
         {
            retTaskUpdateView = new TaskUpdateView(schemaName, 
                                                   uniqueName, 
                                                   dsToUpdate, 
                                                   sql,
                                                   this,
                                                   taskManager,
                                                   vsConn,
                                                   2);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskUpdateView == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskUpdateView;
      }                                     

      /**
       * The createTaskExecuteView() method create and return
       * the TaskUpdateView object for the given connection.
       *         
       * @param schemaName                The updated schema name            
       * @param uniqueName                The updated unique name            
       * @param dsToUpdate              The dataset object  
       * @param taskManager             The manager instance 
       * @param taskRequestorBase       The task request object raising this task.
       * @param vsConn                  The core connection <s_connection> object
       * @return TaskUpdateView        Returns TaskUpdateView instance
       *
       * 
       * @see Task
       */
      public TaskUpdateView createTaskExecuteView(
                                                   string schemaName, 
                                                   string uniqueName,
                                                   DataSet dsToUpdate,
                                                   TaskManager taskManager,
                                                   TaskRequestorBase taskRequestorBase,
                                                   VSConnection vsConn)
      {
         // Despite its name, this overload builds a TaskUpdateView, not a TaskExecuteView. It is
         // told apart from the other createTaskExecuteView overloads by its DataSet parameter.
         TaskUpdateView retTaskUpdateView = null;

         CleanDelimitedName(ref schemaName, ref uniqueName);
         try
         {
            retTaskUpdateView = new TaskUpdateView(schemaName, 
                                                   uniqueName, 
                                                   dsToUpdate, 
                                                   this,
                                                   taskRequestorBase,
                                                   taskManager,
                                                   vsConn,
                                                   2);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         if (retTaskUpdateView == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskUpdateView;
      }                                     

       /**
       * The createTaskCreateDb() method create and return
       * the TaskCreateDb instance
       * without logging options
       *         
       * @param dbName                   Database name            
       * @param vsProvider               VSProvider for connection 
       * @param taskManager              The manager instance 
       * @return TaskCreateDb            returns create database task.         
       */
      public TaskCreateDb createTaskCreateDb(string dbName,
                                             VSProvider vsProvider,
                                             TaskManager taskManager)

      {
         // The database and discovery factories check none of their arguments; invalid input
         // surfaces only if the task constructor throws, and then wrapped in a TaskException.
         TaskCreateDb retTaskCreateDb = null;

      
         try
         {
                 retTaskCreateDb = new TaskCreateDb(dbName, 
                                   vsProvider,
                                   this,
                                   taskManager,
                                   4);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskCreateDb == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskCreateDb;
      }                                     


      /**
       * The createTaskDropDb() method create and return
       * the TaskDropDb instance
       * without logging options.
       *         
       * @param dbName                   Database name            
       * @param vsProvider               VSProvider for connection 
       * @param taskManager              The manager instance 
       * @return TaskDropDb              returns drop database task.         
       */
      public TaskDropDb createTaskDropDb(string dbName,
                                             VSProvider vsProvider,
                                             TaskManager taskManager)

      {
         TaskDropDb retTaskDropDb = null;

      
         try
         {
                 retTaskDropDb = new TaskDropDb(dbName, 
                                   vsProvider,
                                   this,
                                   taskManager,
                                   5);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskDropDb == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskDropDb;
      }      
      /**
       * The createTaskCreateDb() method create and return
       * the TaskCreateDb instance
       * with given logging options.
       *         
       * @param dbName                   Database name            
       * @param server                   The server name   
       * @param userName                 The user name   
       * @param password                 The password  
       * @param loggingoption            The logging option.   
       * @param vsProvider               VSProvider for connection 
       * @param taskManager              The manager instance 
       * @return TaskCreateDb    returns create database task.         
       */
      public TaskCreateDb createTaskCreateDb(string dbName,
                                             string serverName,     
                                             string userName,
                                             string password,
                                             string loggingoption,
                                             VSProvider vsProvider,
                                             TaskManager taskManager)
      {
         TaskCreateDb retTaskCreateDb = null;

      
         try
         {
                 // The credentials and the logging option are passed to the task as given.
                 retTaskCreateDb = new TaskCreateDb(dbName, 
                                   serverName,
                                   userName,
                                   password,
                                   loggingoption,
                                   vsProvider,
                                   this,
                                   taskManager,
                                   4);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskCreateDb == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskCreateDb;
      }   

      /**
       * The createTaskDropDb() method create and return
       * the TaskDropDb instance.
       *
       * @param dbName                   Database name            
       * @param serverName               The server name   
       * @param userName                 The user name   
       * @param password                 The password  
       * @param vsProvider               VSProvider for connection 
       * @param taskManager              The manager instance 
       * @return TaskDropDb              returns drop database task.         
       */
      public TaskDropDb createTaskDropDb(string dbName,
                                             string serverName,     
                                             string userName,
                                             string password,
                                             VSProvider vsProvider,
                                             TaskManager taskManager)
      {
         TaskDropDb retTaskDropDb = null;

      
         try
         {
                 retTaskDropDb = new TaskDropDb(dbName, 
                                   serverName,
                                   userName,
                                   password,
                                   vsProvider,
                                   this,
                                   taskManager,
                                   5);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskDropDb == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskDropDb;
      }   
      /**
       * The createTaskSaveToFile() method create and return
       * the TaskSaveToFile object for the given DOM.
       *         
       * @param domToSave               The DOM to save            
       * @param fileName                The file name to save the DOM to 
       * @param taskManager             The manager instance 
       * @return TaskSaveToFile         Returns TaskSaveToFile instance.
       * @see TaskSaveToFile
       * @see Task
       */
      public TaskSaveToFile createTaskSaveToFile(XmlDocument domToSave,
                                                   string fileName,
                                                   TaskManager taskManager)
      
      {
         TaskSaveToFile retTaskSaveToFile = null;

         try
         {
            // Neither the DOM nor the file name is checked here.
            retTaskSaveToFile = new TaskSaveToFile(domToSave, 
                                                   fileName, 
                                                   this,
                                                   taskManager,
                                                   17);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskSaveToFile == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskSaveToFile;
      }                                     


      /**
       * The createTaskDiscoverServers() method create and return
       * the TaskDiscoverServers object.
       *         
       * @param vsDiscovery              The VSDiscoveryServers for the server discovery            
       * @param taskManager              The manager instance 
       * @return TaskDiscoverServers     Returns TaskDiscover instance.
       * @see TaskDiscover
       */
      public TaskDiscoverServers createTaskDiscoverServers(VSDiscoveryServers vsDiscovery,
         TaskRequestorBase taskRequestorBase,
                                                 TaskManager taskManager)
      {
         TaskDiscoverServers retTaskDiscover = null;

         try
         {
            // Server discovery and database discovery use different trailing numbers, 19 and 18.
            retTaskDiscover = new TaskDiscoverServers(vsDiscovery, 
                                                this,
                                                taskRequestorBase,
                                                taskManager,
                                                19);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskDiscover == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskDiscover;
      }                                     

      /**
       * The createTaskDiscoverDatabases() method create and return
       * the TaskDiscoverDatabases object.
       *         
       * @param vsDiscovery              The VSDiscoveryDatabases for database discovery            
       * @param serverName               The server name            
       * @param taskManager              The manager instance 
       * @return TaskDiscoverServers     Returns TaskDiscoverDatabases instance.
       * @see TaskDiscoverLists
       */
      public TaskDiscoverDatabases createTaskDiscoverDatabases(VSDiscoveryDatabases vsDiscovery,
                           string serverName,
                           TaskRequestorBase taskRequestorBase,
                           TaskManager taskManager)
      {
         TaskDiscoverDatabases retTaskDiscover = null;

         try
         {
            retTaskDiscover = new TaskDiscoverDatabases(vsDiscovery, serverName,
                   this,
                   taskRequestorBase,
                   taskManager,
                   18);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskDiscover == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskDiscover;
      }                     
      /*
       * The createTaskDiscoverDatabases() method create and return
       * the TaskDiscoverDatabases object.
       *         
       * @param vsDiscovery              The VSDiscoveryDatabases for database discovery  
       * @param serverName               The server name   
       * @param port                     The connection port
       * @param username                 The connection username           
       * @param password                 The connection password           
       * @param taskManager              The manager instance 
       * @return TaskDiscoverServers      Returns TaskDiscoverDatabases instance.
       * @see TaskDiscoverLists
       */
      public TaskDiscoverDatabases createTaskDiscoverDatabases(VSDiscoveryDatabases vsDiscovery,
                           string serverName,
                           string port,
                           string username,
                           string password,
                           TaskRequestorBase taskRequestorBase,
                           TaskManager taskManager)
      {
         TaskDiscoverDatabases retTaskDiscover = null;

         try
         {
            retTaskDiscover = new TaskDiscoverDatabases(vsDiscovery,
                                                        serverName,
                                                        port,
                                                        username,
                                                        password,
                   this,
                   taskRequestorBase,
                   taskManager,
                   18);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskDiscover == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskDiscover;
      }   
      /**
       * The createTaskDeployWS () method creates and returns
       * the TaskDeployWebService object for the given WebService.
       *         
       * @param dadxFileName              The DADX filename            
       * @param dadxContent               The DADX xml document doc            
       * @param vsConn                    The VSConnection object            
       * @param taskServer                The instance of TaskServer            
       * @param taskManager               The manager instance 
       * @return TaskDeployWebService     Returns TaskDeployWebService instance.
       * @see TaskDeployWebService
       
       * 
       * @see Task
       */
      public TaskDeployWebService createTaskDeployWS(string dadxFileName,
                                                    string dadxContent,
                                                    VSConnection vsConn,
                                                    TaskServer taskServer,
                                                    TaskManager taskManager)
      {
         TaskDeployWebService retTaskDeployFile = null;

         try
         {
            // The taskServer parameter is ignored; this factory always passes itself to the task.
            // The same holds for the remove, replace and password web service factories.
            retTaskDeployFile = new TaskDeployWebService(dadxFileName,
                                                             dadxContent,
                                                             vsConn,
                                                             this,
                                                             taskManager,
                                                             10);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskDeployFile == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskDeployFile;
      }                                     

      /**
       * The createTaskRemoveWS () method creates and returns
       * the TaskRemoveWS object for the given WebService.
       *         
       * @param dadxFileName              The DADX file name            
       * @param group                     The group name            
       * @param vsConn                    The VSConnectionObject
       * @param taskServer                The instance of TaskServer            
       * @param taskManager               The manager instance 
       * @return TaskRemoveWebService     Returns TaskRemoveWebService instance.
       * @see TaskRemoveWebService
       * @see Task
       */
      public TaskRemoveWebService createTaskRemoveWS(string dadxFileName, 
                                                string group,
                                                VSConnection vsConn, 
                                                TaskServer taskServer,
                                                TaskManager taskManager)
      {
         TaskRemoveWebService retTaskRemovePoladis = null;

         try
         {
            retTaskRemovePoladis = new TaskRemoveWebService(dadxFileName,
                                                                   group,
                                                                   vsConn,
                                                                   this,
                                                                   taskManager,
                                                                   11);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retTaskRemovePoladis == null)
         {
            throw new TaskException("Task is null");
         }
         return retTaskRemovePoladis;
      }                                     

      /**
       * The createTaskReplaceWS () method creates and returns
       * the TaskReplaceWebService object for the given WebService.
       *         
       * @param dadxFileName              The DADX file name            
       * @param dadxContent               The DADX xml document doc            
       * @param group                     The group name            
       * @param vsConn                    The VSConnection object            
       * @param taskServer                The instance of TaskServer            
       * @param taskManager               The manager instance 
       * @return TaskReplaceWebService    Returns TaskReplaceWebService instance.
       * @see TaskReplaceWebService
       * 
       * @see Task
       */
      public TaskReplaceWebService createTaskReplaceWS(string dadxFileName,
                                                         string dadxContent,
                                                         string group,
                                                         VSConnection vsConn,
                                                         TaskServer taskServer,
                                                         TaskManager taskManager)
      {
         TaskReplaceWebService retReplacePoladis = null;

         try
         {
            retReplacePoladis = new TaskReplaceWebService(dadxFileName,
                                                             dadxContent,
                                                             group,
                                                             vsConn,
                                                             this,
                                                             taskManager,
                                                             12);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retReplacePoladis == null)
         {
            throw new TaskException("Task is null");
         }
         return retReplacePoladis;
      }                                     

      /**
       * The createUpdatePwdWS () method  and return
       * the TaskUpdatePwdWebService object for the given Web Service.
       *         
       *         
       * @param group                     The group name            
       * @param password                  The password            
       * @param vsConn                    The VSConnection, getting from the server
       *                                 explorer, however, it can be created using the webservices API 
       * @param taskServer                The instance of TaskServer            
       * @param taskManager               The manager instance 
       * @return TaskUpdatePwdWebService  Returns TaskUpdatePwdWebService instance.
       * @see TaskUpdatePwdWebService
       * @see Task
       */
      public TaskUpdatePwdWebService createUpdatePwdWS(string group, 
                                                         string password,
                                                         VSConnection vsConn,
                                                         TaskServer taskServer,
                                                         TaskManager taskManager)
      {
         TaskUpdatePwdWebService retUpdatePwdPoladis = null;

         try
         {
            retUpdatePwdPoladis = new TaskUpdatePwdWebService(group,
                                                                   password,
                                                                   vsConn,
                                                                   this,
                                                                   taskManager,
                                                                   13);

         } catch (Exception exp)
         {
            throw new TaskException("Task creation failed", exp);
         } 
         
         if (retUpdatePwdPoladis == null)
         {
            throw new TaskException("Task is null");
         }
         return retUpdatePwdPoladis;
      }                                     
   }     
}
