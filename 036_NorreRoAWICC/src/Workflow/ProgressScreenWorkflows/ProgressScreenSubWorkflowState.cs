/*
 * Holds the state of a progress-screen sub-workflow: the certificate id goes to the base state,
 * and the test identity is packed into a CertificateTestIdDto.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using NorreRo.Engine.Workflow;

namespace NorreRo.AWICC.Workflow.ProgressScreenWorkflows
{
    public class ProgressScreenSubWorkflowState : CertificateWorkflowState, ITestWorkflowState<CertificateTestIdDto>
    {
        /// <summary>
        /// Lane comes before conveyor in the parameter list.
        /// </summary>
        public ProgressScreenSubWorkflowState(string certificateId, string stage, string articleId, int laneNumber, int conveyorNumber) : base(certificateId)
        {
            TestId = new CertificateTestIdDto()
            {
                ArticleId = articleId,
                Stage = stage,
                ConveyorNumber = conveyorNumber,
                LaneNumber = laneNumber
            };
        }

        /// <summary>
        /// DynamicTestWorkflow reads this to query its step configuration.
        /// </summary>
        public CertificateTestIdDto TestId { get; set; }
    }
}
