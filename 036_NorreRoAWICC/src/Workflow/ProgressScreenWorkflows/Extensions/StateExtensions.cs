/*
 * Maps the test id held in a progress-screen workflow state to the DTOs the application layer
 * takes; the static-test DTO carries stage, lane and conveyor but no article id.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using NorreRo.Engine.Workflow;


namespace NorreRo.AWICC.Workflow.ProgressScreenWorkflows.Extensions;

internal static class StateExtensions
{
	public static CertificateProgressStateDto ToDto(this ProgressScreenSubWorkflowState state)
	{
		return new CertificateProgressStateDto(state.TestId.Stage,
            state.TestId.ArticleId,
            state.TestId.LaneNumber,
            state.TestId.ConveyorNumber);
	}

	public static StaticTestProgressStateDto ToStaticDto(this ProgressScreenSubWorkflowState state)
	{
		return new StaticTestProgressStateDto(state.TestId.Stage,
			state.TestId.LaneNumber,
			state.TestId.ConveyorNumber);
	}
}
