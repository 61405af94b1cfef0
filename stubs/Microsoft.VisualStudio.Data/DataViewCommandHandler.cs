// Stands in for the IDE's data-designer API (Microsoft.VisualStudio.Data): the provider's handler
// of the commands on data view nodes, and the command and its status.
using System;

namespace Microsoft.VisualStudio.Data
{
    public class OleCommand
    {
        public OleCommand(Guid groupGuid, int commandId)
        {
            GroupGuid = groupGuid;
            CommandId = commandId;
        }

        public Guid GroupGuid { get; }

        public int CommandId { get; }
    }

    public class OleCommandStatus
    {
        public bool Supported { get; set; }

        public bool Enabled { get; set; }

        public bool Visible { get; set; }

        public string Text { get; set; }
    }

    /// <summary>
    /// This enum is empty in the stub, so only default(OleCommandTextType), which is 0, can be
    /// passed; the IDE's enum has named members.
    /// </summary>
    public enum OleCommandTextType
    {
    }

    public enum OleCommandExecutionOption
    {
        DoDefault
    }

    public abstract class DataViewCommandHandler
    {
        private DataConnection site;

        public DataConnection Site
        {
            get { return site; }
            set
            {
                site = value;
                OnSiteChanged(EventArgs.Empty);
            }
        }

        public DataViewHierarchyAccessor DataViewHierarchyAccessor { get; internal set; }

        protected virtual void OnSiteChanged(EventArgs e)
        {
        }

        public abstract object ExecuteCommand(int itemId, OleCommand command, OleCommandExecutionOption executionOption, object arguments);

        public abstract OleCommandStatus GetCommandStatus(int[] itemIds, OleCommand command, OleCommandTextType textType, OleCommandStatus status);
    }
}
