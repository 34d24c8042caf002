/*
 * Builds an ordered queue of certificate stages still to run when a certificate is resumed, and
 * consumes it one stage at a time. BuildCycle chooses the stages from the resume stage name and
 * the skipped-as-found flag. RemovedCycleAsIsPerformed drops the stage just done, and AnyCycleLeft
 * reports whether any remain.
 */
namespace NorreRo.AWICC.Workflow
{
    using System.Collections.Generic;
    using System.Linq;

    using MediatR;

    using NorreRo.Common.Domain.Common.ValueObjects;

    internal class ResumeCycle
    {
        public bool AnyCycleLeft => this._stageStatus.Any();

        /// <summary>
        /// Stages are appended to the existing list, so calling this twice adds to it. The returned
        /// list is the internal one, so changes to it also change AnyCycleLeft.
        /// </summary>
        public List<CertificateStage> BuildCycle(string resumeStage, bool isSkippedAsFound)
        {
            switch (resumeStage)
            {
                // A resume at AsFound queues only AsFound, whatever the flag says.
                case string stage when stage == CertificateStage.AsFound.Name:
                    this.Add(CertificateStage.AsFound);
                    break;
                case string stage when stage == CertificateStage.AsLeft.Name 
                    && isSkippedAsFound:
                    this.Add(CertificateStage.AsLeft);
                    break;
                case string stage when stage == CertificateStage.AsLeft.Name:
                    this.Add(CertificateStage.AsFound, CertificateStage.AsLeft);
                    break;
                // For example, resuming at Final with AsFound not skipped gives [AsFound, AsLeft,
                // Final], and with it skipped gives [AsLeft, Final].
                case string stage when stage == CertificateStage.Final.Name 
                    && !isSkippedAsFound:
                    this.Add(CertificateStage.AsFound, CertificateStage.AsLeft, CertificateStage.Final);
                    break;
                case string stage when stage == CertificateStage.Final.Name 
                    && isSkippedAsFound:
                    this.Add(CertificateStage.AsLeft, CertificateStage.Final);
                    break;
                default:
                    // A null or unknown stage name matches no case and falls back to AsFound.
                    this.Add(CertificateStage.AsFound);
                    break;
            }

            return this._stageStatus;
        }

        public void RemovedCycleAsIsPerformed()
        {
            // The first, oldest stage is removed. Calling this on an empty list throws.
            this._stageStatus.RemoveAt(0);
        }

        private readonly List<CertificateStage> _stageStatus = new List<CertificateStage>();

        private Unit Add(params CertificateStage[] resumeStageCycle)
        {
            this._stageStatus.AddRange(resumeStageCycle);
            return Unit.Value;
        }
    }
}
