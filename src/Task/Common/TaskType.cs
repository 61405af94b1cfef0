namespace IBM.Data.Tools.Task.Common
{
	/// <summary>
	/// Task type codes the factory passes to the Task constructor.
	/// </summary>
	public static class TaskType
	{
		public const int GET_DB_DATA = 18;
	}
}
