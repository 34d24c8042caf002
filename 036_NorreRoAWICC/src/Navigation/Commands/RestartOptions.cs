/*
 * Mutable options that RestartWorkflow can change to steer whether and how the restart dialog is
 * shown.
 */
namespace NorreRo.AWICC.Navigation.Commands
{
	public sealed class RestartOptions
	{
		public bool SkipAuditReasonSelection { get; set; }

		public bool Continue { get; set; } = true;

		public bool CanDismiss { get; set; } = true;
	}
}
