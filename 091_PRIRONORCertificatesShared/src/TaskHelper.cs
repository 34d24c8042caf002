/*
 * Runs the action synchronously on the calling thread, then returns an already completed task. An
 * exception from the action propagates directly instead of being stored in a task.
 */
using System;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.Shared
{
	public static class TaskHelper
	{
		public static Task TaskFrom(Action action)
		{
			if (action == null)
			{
				throw new ArgumentNullException(nameof(action));
			}

			action();
			return Task.CompletedTask;
		}
	}
}
