/*
 * Models one load point of a static repeatability test: a test load plus a set of indication
 * readings keyed by id. Each added indication is subscribed to, so when it changes value the model
 * recomputes the standard deviation and the range of the unrounded readings. It rounds both
 * through the repeatability rounding service for its test and dispatches an event for each.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Services;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Events;
using PRIRONOR.Certificates.Shared.Domain;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Domain.TestsData.Static.Repeatability
{
    public class RepeatabilityTestModel
    {
        private readonly IModelValidator _modelValidator;
        private readonly IAnyEventDispatcher _domainEventDispatcher;
        private readonly IRepeatabilityRoundingService _roundingService;

        /// <summary>
        /// Keyed by each indication's Id as it was when the indication was added. AddIndication and
        /// RemoveIndication keep this dictionary and the event subscriptions in step.
        /// </summary>
        private readonly IDictionary<Guid, RepeatabilityTestIndicationModel> _indications = new Dictionary<Guid, RepeatabilityTestIndicationModel>();
        
        public Guid Id { get; }

        public StaticTestId TestId { get; }

        public RepeatabilityTestModel(Guid id, StaticTestId testId, 
            IModelValidator modelValidator, 
            IAnyEventDispatcher domainEventDispatcher, 
            IRepeatabilityRoundingService roundingService)
        {
            TestId = testId;
            _modelValidator = modelValidator ?? throw new ArgumentNullException(nameof(modelValidator));
            _domainEventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
            _roundingService = roundingService ?? throw new ArgumentNullException(nameof(roundingService));
            Id = (Guid)id.RequireArgument("Id").NotEmpty();
        }

        public ITestLoad TestLoad { get; private set; }

        public Numeric StandardDeviation { get; private set; }
        
        public Numeric Range { get; private set; }

        public async Task SetTestLoad(ITestLoad testLoad, CancellationToken cancellationToken)
        {
            // The validator sees the load before the null check, so it also receives a null load.
            // The load is stored only if validation does not throw.
            await _modelValidator.Validate(this, testLoad, cancellationToken).ConfigureAwait(true);
            TestLoad = testLoad ?? throw new DomainValidationException("Test load cannot be null");
        }
        
        public Task<IEnumerable<RepeatabilityTestIndicationModel>> GetIndications()
        {
            // Dictionary Values is a live view with no defined order. Order does not affect the
            // standard deviation or range, but enumerating it while indications are added or
            // removed throws.
            return Task.FromResult(_indications.Values.AsEnumerable());
        }

        public Task<RepeatabilityTestIndicationModel> GetIndicationById(Guid id)
        {
            // A missing id throws DomainModelException, which is how RemoveIndication rejects
            // unknown ids.
            if (!_indications.TryGetValue(id, out var indication))
            {
                throw new DomainModelException($"Indication {id} does not exits");
            }

            return Task.FromResult(indication);
        }

        public Task AddIndication(RepeatabilityTestIndicationModel indication)
        {
            if (indication == null)
            {
                throw new ArgumentNullException(nameof(indication));
            }

            // Duplicate ids are rejected before subscribing, so this method never subscribes the
            // same indication twice.
            if(_indications.ContainsKey(indication.Id))
            {
                throw new DomainModelException("Indication already exists");
            }
            
            // Adding does not recalculate; the statistics change only when an indication later
            // raises IndicationChanged.
            indication.IndicationChanged += OnIndicationChanged;          
            _indications.Add(indication.Id, indication);

            return Task.CompletedTask;
        }
        
        private void OnIndicationChanged(object sender, EventArgs e)
        {
            // The event handler is synchronous, so it blocks on both recalculations without
            // cancellation. The standard deviation is computed and dispatched before the range.
            CalculateStandardDeviation(CancellationToken.None).GetAwaiter().GetResult();
            CalculateRange(CancellationToken.None).GetAwaiter().GetResult();
        }
        
        public async Task RemoveIndication(Guid id)
        {
            var indication = await GetIndicationById(id).ConfigureAwait(true);
            // Unsubscribes before removing, so the dropped indication no longer triggers
            // recalculation. The statistics are not recomputed on removal.
            indication.IndicationChanged -= OnIndicationChanged;

            if (!_indications.Remove(id))
            {
                throw new ArgumentOutOfRangeException(nameof(id));
            }
        }

        public async Task CalculateStandardDeviation(CancellationToken cancellationToken)
        {
            // Uses each indication's OriginalValue rather than its rounded value, so rounding is
            // applied only once, to the final result.
            StandardDeviation = await _roundingService.RoundStdDev(
                (await GetIndications().ConfigureAwait(true)).Select(vm => vm.Indication.OriginalValue).StandardDeviation(),
                TestId, cancellationToken).ConfigureAwait(true);

            _domainEventDispatcher.Dispatch(new RepeatabilityPointStdDevChangedEvent { StdDev = StandardDeviation });
        }

        public async Task CalculateRange(CancellationToken cancellationToken)
        {
            // ToArray takes a snapshot so Max and Min read the same set. With no indications, Max
            // throws InvalidOperationException. For example, originals 10.02, 10.04 and 10.03 give
            // a range of 0.02 before rounding.
            var indications = (await GetIndications().ConfigureAwait(true)).ToArray();
            Range = await _roundingService.RoundRange(
                indications.Max(ind => ind.Indication.OriginalValue) - indications.Min(ind => ind.Indication.OriginalValue), 
                TestId, cancellationToken).ConfigureAwait(true);

            _domainEventDispatcher.Dispatch(new RepeatabilityPointRangeChangedEvent { Range = Range});
        }
    }
}
