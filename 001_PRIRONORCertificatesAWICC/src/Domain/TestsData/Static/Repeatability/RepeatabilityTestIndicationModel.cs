/*
 * Represents one indication reading of a static repeatability test, identified by a non-empty id
 * and ordered by OrderNo. Setting an indication rounds it through the repeatability rounding
 * service for the given test's range, then raises IndicationChanged. The owning test model listens
 * to that event to recalculate its statistics.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Services;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability
{
    public class RepeatabilityTestIndicationModel
    {
        private readonly IAnyEventDispatcher _domainEventDispatcher;
        private readonly IRepeatabilityRoundingService _roundingService;

        public Guid Id { get; set; }
        
        public int OrderNo { get; set; }

        public Numeric Indication { get; private set; }

        public event EventHandler IndicationChanged;
        
        public RepeatabilityTestIndicationModel(Guid id, IAnyEventDispatcher domainEventDispatcher, IRepeatabilityRoundingService roundingService)
        {
            // A null event dispatcher is accepted here, unlike a null rounding service, which
            // throws.
            _domainEventDispatcher = domainEventDispatcher;
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            Id = (Guid)id.RequireArgument("Id").NotEmpty();
        }

        public async Task SetIndication(decimal indicationValue, 
            StaticTestId testId, 
            CancellationToken cancellationToken)
        {
            var roundedIndication = await _roundingService.RoundIndication(indicationValue, testId, cancellationToken).ConfigureAwait(true);

            // Indication is assigned before the event fires, so subscribers read the new rounded
            // value. If rounding throws, neither the assignment nor the event happens.
            Indication = roundedIndication;
            
            IndicationChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
