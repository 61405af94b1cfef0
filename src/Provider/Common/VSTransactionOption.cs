namespace IBM.Data.Tools.Provider.Common
{
    /// <summary>How a command or script ends its transaction: not at all, commit, rollback, or one unit for the whole script.</summary>
    public enum VSTransactionOption
    {
        None,
        Commit,
        Rollback,
        Single
    }

    /// <summary>Whether a connection runs its commands or only validates them.</summary>
    public enum VSDbCommandInstOption
    {
        NONE,
        VALIDATE_SQL
    }

    /// <summary>Debugger command builder of a platform connection; the base connection has none.</summary>
    public class DebuggerCommandBuilder
    {
    }
}
