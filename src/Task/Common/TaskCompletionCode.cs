/*
 * Defines how a task ended and the event arguments tasks use to report a result set, a message or
 * completion.
 */
using System;
using System.Data;

namespace IBM.Data.Tools.Task.Common 
{
	/// <summary>
	/// How a task ended; the int passed to NotifyCompleted.
	/// </summary>
	public enum TaskCompletionCode
	{
		PASS = 1,
		FAIL = 2,
		ABORT = 3
	}

	public class ResultsetEventArgs:EventArgs
	{
		public readonly DataSet Result;

		public ResultsetEventArgs(DataSet result)
		{
			this.Result = result;
		}
	}

	public class MessageEventArgs:EventArgs
	{
		public readonly string Message;

		public MessageEventArgs(string message)
		{
			this.Message = message;
		}
	}
	
	public class TaskCompletedEventArgs:EventArgs
	{
		public readonly TaskCompletionCode CompletionCode;

		public TaskCompletedEventArgs(int completionCode)
		{
			// The int is cast unchecked: 2 becomes FAIL, while 0 yields an unnamed enum value
			// rather than an exception.
			this.CompletionCode = (TaskCompletionCode) completionCode;
		}
	}
}
