namespace IBM.Data.Tools.Provider.Common
{
    /// <summary>Dialog that collects the parameter values of a routine before it runs.</summary>
    public interface IRunRoutineUI
    {
    }

    /// <summary>Table adapter of the routine-parameter data set.</summary>
    public interface IRTNPARAMTableAdapter
    {
    }
}
