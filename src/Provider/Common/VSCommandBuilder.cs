/*
 * Wraps a provider's DbCommandBuilder so callers can get insert, update and delete commands
 * derived from the adapter's select command, each returned as a VSCommand. The three Generate
 * methods follow one pattern. First they check that the builder's DataAdapter has a select command
 * with non-empty text and a connection. Then they ask the builder for the matching template
 * command and wrap it. Failed checks raise VSDataAdapterException, and any exception from the
 * builder itself is rethrown as VSCommandBuilderException. The builder must therefore be attached
 * to a configured adapter before any Generate call.
 */
using System;
using System.Data.Common;

namespace IBM.Data.Tools.Provider.Common
{
    public class VSCommandBuilder
    {
        /// <summary>
        /// The constructor rejects null, so this stays non-null unless a subclass reassigns it.
        /// </summary>
        protected DbCommandBuilder dbCommandBuilder;
        public DbCommandBuilder DbCommandBuilderInst
        {
            get { return dbCommandBuilder; }
        }

        public VSCommandBuilder(DbCommandBuilder dbCommandBuilder)
        {
            // Rejecting null here lets every Generate method dereference DbCommandBuilderInst
            // without further checks.
            if (dbCommandBuilder == null)
                throw new ArgumentException("VSCommandBuilder");

            this.dbCommandBuilder = dbCommandBuilder;
        }

        public VSCommand GenerateInsertCommand()
        {

            VSCommand vsCommand = null;

            // With no adapter, no select command, or select text that is null or zero length, the
            // builder has nothing to derive commands from, so generation stops before the builder
            // is called.
            if (DbCommandBuilderInst.DataAdapter == null ||
             DbCommandBuilderInst.DataAdapter.SelectCommand == null ||
                DbCommandBuilderInst.DataAdapter.SelectCommand.CommandText == null ||
                DbCommandBuilderInst.DataAdapter.SelectCommand.CommandText.Length == 0
                )
            {
                throw new VSDataAdapterException("Select command or connection not initialized");
            }

            if (DbCommandBuilderInst.DataAdapter.SelectCommand.Connection == null)
            {
                // Currently we throw exception here because OleDbCommandBuilder requires connection while generating commands
                throw new VSDataAdapterException("Select command or connection not initialized");
            }

            try
            {
                // Passing true asks the builder to name parameters after the source columns where
                // it can, instead of using positional names.
                DbCommand insertTemplateCommand = DbCommandBuilderInst.GetInsertCommand(true);

                // When the builder returns null, the method returns null rather than throwing, so
                // callers must check the result.
                if (insertTemplateCommand != null)
                {
                    vsCommand = new VSCommand(insertTemplateCommand);
                }
            }
            catch (Exception e)
            {
                // Wrapping keeps the builder's exception as the inner exception and gives callers
                // one exception type to catch.
                throw new VSCommandBuilderException("Could not generate GenerateInsertCommand", e);
            }
            return vsCommand;
        }

        public VSCommand GenerateUpdateCommand()
        {

            VSCommand vsCommand = null;

            // Update generation has the same preconditions as insert, checked in the same order so
            // a missing adapter is reported before a missing connection.
            if (DbCommandBuilderInst.DataAdapter == null ||
                DbCommandBuilderInst.DataAdapter.SelectCommand == null ||
                DbCommandBuilderInst.DataAdapter.SelectCommand.CommandText == null ||
                DbCommandBuilderInst.DataAdapter.SelectCommand.CommandText.Length == 0
                )
            {
                throw new VSDataAdapterException("Select command or connection not initialized");
            }

            if (DbCommandBuilderInst.DataAdapter.SelectCommand.Connection == null)
            {
                // Currently we throw exception here because OleDbCommandBuilder requires connection while generating commands
                throw new VSDataAdapterException("Select command or connection not initialized");
            }


            try
            {
                // The builder derives the update statement from the select's schema, so schema
                // lookup errors surface here and are wrapped below.
                DbCommand mTemplateCommand = DbCommandBuilderInst.GetUpdateCommand(true);

                if (mTemplateCommand != null)
                {
                    vsCommand = new VSCommand(mTemplateCommand);
                }
            }
            catch (Exception e)
            {
                // The message names the failing operation, which separates the three otherwise
                // identical failure paths.
                throw new VSCommandBuilderException("Could not generate GenerateUpdateCommand", e);
            }
            return vsCommand;
        }

        public VSCommand GenerateDeleteCommand()
        {

            VSCommand vsCommand = null;

            // Delete generation repeats the adapter, select text and connection checks so each
            // Generate method can be called on its own, in any order.
            if (DbCommandBuilderInst.DataAdapter == null ||
             DbCommandBuilderInst.DataAdapter.SelectCommand == null ||
                DbCommandBuilderInst.DataAdapter.SelectCommand.CommandText == null ||
                DbCommandBuilderInst.DataAdapter.SelectCommand.CommandText.Length == 0
                )
            {
                throw new VSDataAdapterException("Select command or connection not initialized");
            }

            if (DbCommandBuilderInst.DataAdapter.SelectCommand.Connection == null)
            {
                // Currently we throw exception here because OleDbCommandBuilder requires connection while generating commands
                throw new VSDataAdapterException("Select command or connection not initialized");
            }

            try
            {
                DbCommand mTemplateCommand = DbCommandBuilderInst.GetDeleteCommand(true);

                if (mTemplateCommand != null)
                {
                    // A null template from the builder leaves vsCommand null, which is what the
                    // method returns.
                    vsCommand = new VSCommand(mTemplateCommand);
                }
            }
            catch (Exception e)
            {
                throw new VSCommandBuilderException("Could not generate GenerateDeleteCommand", e);
            }
            return vsCommand;
        }
    }
}
