/*
 * Holds shared workflow identifier strings.
 */
namespace PRIRONOR.Certificates.TCC.Domain.Workflows
{
	public static class WorkflowConsts
	{
		/// <summary>
		/// A const value is copied into calling assemblies at compile time, so changing it means
		/// rebuilding them.
		/// </summary>
		public const string SystemWorkflow = "SYSTEM";
	}
}
