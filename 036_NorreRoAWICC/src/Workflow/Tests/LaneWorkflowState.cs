/*
 * Carries the lane number and the certificate stage for a per-lane workflow, alongside the
 * certificate id, and checks both once at construction.
 */
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.Shared.Enums;

namespace NorreRo.AWICC.Workflow.Tests {
    public class LaneWorkflowState : CertificateWorkflowState {
        public int LaneNumber { get; }
        public CertificateStage Stage { get; }

        public LaneWorkflowState(string certificateId, int laneNumber, CertificateStage stage) : base(certificateId) {
            // Lane numbers are one-based and capped at 16. Stage None is rejected, so every state
            // has a real stage.
            if (laneNumber < 1 || laneNumber > 16) {
                throw new System.ArgumentOutOfRangeException(nameof(laneNumber));
            }
            if (stage == CertificateStage.None) {
                throw new System.ArgumentOutOfRangeException(nameof(stage));
            }

            LaneNumber = laneNumber;
            Stage = stage;
        }
    }
}
