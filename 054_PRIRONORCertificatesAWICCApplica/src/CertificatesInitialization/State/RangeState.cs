/*
 * Holds range information for the state manager. Evaluating the state copies the
 * high-resolution-by-range flag, which is fixed at construction, into IsEnabled.
 */
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceInfo;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.State
{
    public class RangeState : AbstractState<RangeInfoDto>
    {
        public bool IsEnabled { get; set; }

        private bool HighResolutionByRange { get; }

        public RangeState(RangeInfoDto obj, bool highResolutionByRange) : base(obj)
        {
            HighResolutionByRange = highResolutionByRange;
        }

        public override Task EvaluateState(CancellationToken cancellationToken)
        {
            // IsEnabled has a public setter, so it keeps whatever value was last assigned until
            // EvaluateState runs again.
            IsEnabled = HighResolutionByRange;
            return Task.CompletedTask;
        }
    }
}
