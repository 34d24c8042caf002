/*
 * Keeps the weight sets selected for the current device and announces every change. Replacing the
 * selection stores the new collection and the CMV flag first. It then dispatches a
 * SelectedWeightSetsChangedEvent whose list holds DTOs made by the type mapper, so subscribers see
 * the new state. Lookups by weight set number go through the selected collection's indexer.
 */
using System;
using AutoMapper;
using System.Linq;
using MediatR;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using CSharpFunctionalExtensions;

using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Events;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets
{
    public class DeviceWeightSetsEntity
        : WeightSetsModelBaseEntity
    {
        /// <summary>
        /// Used only to turn each selected WeightSetEntity into a WeightSetDto for the change
        /// event.
        /// </summary>
        private readonly ITypeMapper _mapper;

        /// <summary>
        ///   All applicable weight sets 
        /// </summary>
        public override IEnumerable<WeightSetUsageObject> WeightSets => Selected;

        /// <summary>
        ///   Weight sets selected for current strategy
        /// </summary>
        public WeightSetCollectionEntity Selected { get; private set; } = WeightSetCollectionEntity.Empty;

        public DeviceWeightSetsEntity(IDomainEventDispatcher domainEventDispatcher, ITypeMapper mapper)
            : base(domainEventDispatcher)
        {
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        /// <summary>
        /// The public entry always records the sets as not used and turns CMV off.
        /// </summary>
        public override Task<Result<Unit, IValidationState>> SetSelectedWeightSets(
            IEnumerable<WeightSetEntity> weightSets, CancellationToken cancellationToken = default)
            => SetSelectedWeightSets(weightSets, used: false, cancellationToken: cancellationToken);

        /// <summary>
        /// The state is updated before the event is dispatched, so the event carries the new
        /// selection. The method returns success once the dispatch has completed, and an exception
        /// from the dispatcher propagates to the caller.
        /// </summary>
        internal async Task<Result<Unit, IValidationState>> SetSelectedWeightSets(
            IEnumerable<WeightSetEntity> selectedWeightSets, bool used,
            bool useCmv = false, CancellationToken cancellationToken = default)
        {
            Selected = Selected.Replace(selectedWeightSets, used).Value;
            UseCmv = useCmv;

            await RaiseChangedEvent(cancellationToken).ConfigureAwait(false);

            return ValidationStateBuilder.Pure();
        }

        /// <summary>
        /// Builds a read-only snapshot list, so the event's contents do not follow later changes to
        /// Selected.
        /// </summary>
        private Task RaiseChangedEvent(CancellationToken cancellationToken) => EventDispatcher.DispatchAsync(
            new SelectedWeightSetsChangedEvent()
            {
                UseCmv = UseCmv,
                SelectedWeightSets = WeightSets.Select(w => _mapper.Map<WeightSetEntity, WeightSetDto>(w.WeightSet)).ToList().AsReadOnly()
            }, cancellationToken);

        public override bool TryFindWeightSet(string weightSetNumber, out WeightSetUsageObject weightSetUsage)
        {
            // An empty string is rejected with ArgumentNullException, the same as null.
            if (string.IsNullOrEmpty(weightSetNumber)) throw new ArgumentNullException(nameof(weightSetNumber));

            // A null result from the indexer means the number is not in the current selection.
            if ((weightSetUsage = Selected[weightSetNumber]) != null)
            {
                return true;
            }
            else
            {
                weightSetUsage = null;
                return false;
            }
        }
    }
}
