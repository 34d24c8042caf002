/*
 * Wraps the left and right band indication summaries in records with enable flags, then has an
 * evaluator switch flags off in place. The band not chosen is disabled entirely. In a band holding
 * a confirmed indication, entries before the larger of the last confirmed position and the current
 * position are disabled. The evaluator returns the same object it received, so callers see the
 * changes.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.State.Indications
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Castle.Core.Internal;
    using NorreRo.Common.Domain.Extensions;
    using Dto;
    using NorreRo.Common.Application;
    using NorreRo.Common.Domain.StateManager;

    public class DynamicEccentricityIndicationsState(DynamicEccentricityIndicationsStateDataDto obj) :
        AbstractState<DynamicEccentricityIndicationsStateDataDto>(obj)
    {
    }

    public class DynamicEccentricityIndicationsStateDataDto :
        StatefulObject<DynamicEccentricityIndicationsState>
    {
        /// <summary>
        /// Each summary gets a fresh wrapper, enabled by default, and ToList enumerates each input
        /// once into a new list.
        /// </summary>
        public DynamicEccentricityIndicationsStateDataDto(IEnumerable<DynamicEccentricityIndicationSummaryDto> leftIndications, IEnumerable<DynamicEccentricityIndicationSummaryDto> rightIndications, int currentPosition, bool? isLeftBand)
        {
            LeftIndications = leftIndications
                .Select(c => new DynamicEccentricityTestIndicationStateDto(c))
                .ToList();

            RightIndications = rightIndications
                .Select(c => new DynamicEccentricityTestIndicationStateDto(c))
                .ToList();
            IsLeftBand = isLeftBand;
            CurrentPosition = currentPosition;
        }

        public IList<DynamicEccentricityTestIndicationStateDto> LeftIndications { get; }
        public IList<DynamicEccentricityTestIndicationStateDto> RightIndications { get; }
        /// <summary>
        /// True disables the right band and false the left; null leaves both bands on and zeroes
        /// the position used below.
        /// </summary>
        public bool? IsLeftBand { get; set; }
        public int CurrentPosition { get; set; }
    }

    public class DynamicEccentricityIndicationStateManager :
        StateManagerEvaluator<DynamicEccentricityIndicationsStateDataDto>
    {
        public override Task<DynamicEccentricityIndicationsStateDataDto> EvaluateObjectState(DynamicEccentricityIndicationsStateDataDto dto, CancellationToken cancellationToken = default)
        {
            if (dto == null)
            {
                throw new System.ArgumentNullException(nameof(dto));
            }

            EvaluateBandState(dto.LeftIndications, dto.RightIndications, dto.CurrentPosition, dto.IsLeftBand);
            return Task.FromResult(dto);
        }

        private static void EvaluateBandState(IList<DynamicEccentricityTestIndicationStateDto> leftBand,
            IList<DynamicEccentricityTestIndicationStateDto> rightBand, int currentPosition, bool? isLeftBand)
        {
            // When a side is chosen, every indication of the other band is disabled before the
            // confirmed checks run.
            if(isLeftBand is not null)
            {
                if(isLeftBand == true)
                {
                    rightBand.ForEach(x => x.IsEnabled = false);
                }
                else
                {
                    leftBand.ForEach(x => x.IsEnabled = false);
                }
            }

            // The right band is handled before the left, so a reset of the captured position
            // inside SetIndications also carries over to the left band.
            if(rightBand.Any(x => x.State.ConfirmationState.Confirmed))
            {
                SetIndications(rightBand, isLeftBand);
            }

            if(leftBand.Any(x => x.State.ConfirmationState.Confirmed))
            {
                SetIndications(leftBand, isLeftBand);
            }

            void SetIndications(IList<DynamicEccentricityTestIndicationStateDto> band, bool? l)
            {
                if(l is null)
                {
                    // Assigns the captured parameter, not the dto, so with no side chosen only the
                    // last confirmed position decides the range.
                    currentPosition = 0;
                }

                var start = band.LastOrDefault(d => d.State.ConfirmationState.Confirmed)?.Value.Position ?? 0;
                // Disables indices 0 through max minus 3. For example, last confirmed Position 5
                // and current position 3 give max 5, so entries 0, 1 and 2 go off. A max of 2 or
                // less disables none.
                for(int i = 0; i < System.Math.Max(start, currentPosition) - 2; i++)
                {
                    band[i].IsEnabled = false;
                }
            }
        }
    }
}
