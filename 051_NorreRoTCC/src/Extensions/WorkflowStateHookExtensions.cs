namespace NorreRo.TCC.Extensions
{
	using System;

	using NorreRo.Common.Domain.Titrators.TestProgress.ValueObjects;
	using NorreRo.Engine.Integration;
	using NorreRo.TCC.Workflow.Tests;

	/// <summary>
	/// Helpers that read device test data from the workflow state hook.
	/// </summary>
	public static class WorkflowStateHookExtensions
	{
		/// <summary>
		/// Gets the <see cref="DeviceTestId"/> from a workflow hook.
		/// </summary>
		/// <param name="hook">The workflow hook to search for the Test Id.</param>
		public static DeviceTestId GetTestId(this IWorkflowStateHook hook)
		{
			if (hook == null)
			{
				throw new ArgumentNullException(nameof(hook));
			}

			var state = hook.GetState<DeviceTestWorkflowState>();
			// The id combines component, stage and run options, so tests differing in any of these
			// get different ids.
			return new DeviceTestId(state.TestDto.ComponentId, state.TestDto.Stage, state.TestDto.RunOptions);
		}
	}
}
