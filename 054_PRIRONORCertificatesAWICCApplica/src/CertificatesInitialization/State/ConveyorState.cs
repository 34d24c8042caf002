/*
 * Builds one RangeState for each range of a conveyor and evaluates them in turn. The
 * highResolutionByRange flag goes unchanged to every child range. EvaluateState awaits each range
 * before it starts the next, so ranges are evaluated in collection order and never in parallel.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.State
{
    using NorreRo.Common.Domain.StateManager;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceInfo;
    using System;
    using System.Collections.ObjectModel;
    using System.Threading;
    using System.Threading.Tasks;

    public class ConveyorState : AbstractState<ConveyorInfoDto>
    {
        public Collection<RangeState> Ranges { get; } = new Collection<RangeState>();

        public ConveyorState(ConveyorInfoDto obj, bool highResolutionByRange) : base(obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }

            // Ranges are added in the DTO's order. If obj.Ranges is null, the foreach throws even
            // though obj itself passed the check above.
            foreach (var range in obj.Ranges)
            {
                Ranges.Add(new RangeState(range, highResolutionByRange));
            }
        }

        public override async Task EvaluateState(CancellationToken cancellationToken)
        {
            foreach (var itm in Ranges)
            {
                await itm.EvaluateState(cancellationToken).ConfigureAwait(false);
            }
        }
    }
}
