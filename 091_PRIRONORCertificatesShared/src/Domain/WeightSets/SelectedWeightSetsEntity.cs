/*
 * Holds the weight sets selected for a model as usage objects, each carrying a Used flag, and
 * raises SelectedWeightSetsChangedEvent with mapped DTOs whenever the selection is set. The
 * constructor numbers the incoming sets by position and dispatches synchronously.
 * SetSelectedWeightSets validates its argument, rebuilds the collection while keeping the Used
 * flag of sets already selected, and dispatches asynchronously. TryFindWeightSet looks a set up by
 * its number through the collection's indexer.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Base;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Events;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TypeMapping;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSets;

public class SelectedWeightSetsEntity : WeightSetsModelBaseEntity
{
    /// <summary>
    /// Converts each WeightSetEntity to a WeightSetDto for the event payloads.
    /// </summary>
    private readonly ITypeMapper _mapper;
    /// <summary>
    /// Replaced as a whole on every successful SetSelectedWeightSets call rather than edited in
    /// place.
    /// </summary>
    private WeightSetCollectionEntity _selectedWeightSets;

    /// <summary>
    /// Returns the collection itself, typed as read-only.
    /// </summary>
    public IReadOnlyCollection<WeightSetUsageObject> SelectedWeightSetUsage => _selectedWeightSets;

    public override IEnumerable<WeightSetUsageObject> WeightSets => SelectedWeightSetUsage;

    protected SelectedWeightSetsEntity(IDomainEventDispatcher domainEventDispatcher, bool useCmv, IEnumerable<WeightSetUsageObject> weightSets, ITypeMapper mapper)
        : base(domainEventDispatcher)
    {
        // Both null checks run before anything is built or dispatched, so a bad argument raises no
        // event.
        _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        if (weightSets is null) throw new ArgumentNullException(nameof(weightSets));

        // ChangeOrder runs as the sequence is enumerated and gives each set its 1-based position,
        // so the third set gets order 3.
        _selectedWeightSets = new WeightSetCollectionEntity(
            weightSets.Select((w, i) => { w.WeightSet.ChangeOrder(i + 1); return w; })
        );
        UseCmv = useCmv;

        // The event carries UseCmv and one DTO per selected set, in collection order.
        EventDispatcher.Dispatch(new SelectedWeightSetsChangedEvent
        {
            UseCmv = useCmv,
            SelectedWeightSets = new ReadOnlyCollection<WeightSetDto>(_selectedWeightSets.Select(w => _mapper.Map<WeightSetEntity, WeightSetDto>(w.WeightSet)).ToList())
        });
    }

    public override async Task<Result<Unit, IValidationState>> SetSelectedWeightSets(IEnumerable<WeightSetEntity> weightSets, CancellationToken cancellationToken = new CancellationToken())
    {
        // A null weightSets yields validation errors instead of an exception, and the Check step
        // runs only on the success path.
        return await ValidationStateBuilder.AppendErrors(ValidationStateBuilder.Pure(), weightSets.AutoRequireArgument(nameof(weightSets), nameof(SetSelectedWeightSets)).NotNull().Errors)
            .Check(_ =>
            {
                // Keyed by Id, so two sets with the same Id make ToDictionary throw an
                // ArgumentException.
                var setDs = weightSets.ToDictionary(x => x.Id);
                // Maps the current selection by weight set Id so that a new usage can inherit the
                // existing Used flag.
                var existingWeightSetLookUp = SelectedWeightSetUsage.ToDictionary(x => x.WeightSet.Id);

                var foldedCollection = ValidationStateBuilder.Fold(setDs.Values.Select(x =>
                {
                    // A set that was already selected keeps its Used value, for example true stays
                    // true.
                    if (existingWeightSetLookUp.TryGetValue(x.Id, out var existingWeightSetUsage))
                    {
                        return WeightSetUsageObject.Create(x, existingWeightSetUsage.Used);
                    }

                    // Sets that were not selected before start as unused.
                    return WeightSetUsageObject.Create(x, false);
                }), LinkedList.Append, ValidationStateBuilder.Pure<LinkedList<WeightSetUsageObject>>());
                // Fold gathers the per-set results into a LinkedList, and the state is replaced
                // only inside this Check.
                return foldedCollection.Check(async newCollection =>
                {
                    // The new collection is assigned before the event is dispatched, so the
                    // payload reflects the new selection.
                    _selectedWeightSets = new WeightSetCollectionEntity(newCollection.AsEnumerable());
                    await EventDispatcher.DispatchAsync(new SelectedWeightSetsChangedEvent
                    {
                        UseCmv = UseCmv,
                        SelectedWeightSets = new ReadOnlyCollection<WeightSetDto>(_selectedWeightSets.Select(w => _mapper.Map<WeightSetEntity, WeightSetDto>(w.WeightSet)).ToList())
                    }, cancellationToken).ConfigureAwait(false);
                    return ValidationStateBuilder.Pure();
                });
            }).ConfigureAwait(false);
    }

    public override bool TryFindWeightSet(string weightSetNumber, out WeightSetUsageObject? weightSetUsage)
    {
        weightSetUsage = null;
        // Null or empty numbers return false without querying the collection.
        if (string.IsNullOrEmpty(weightSetNumber)) return false;

        // The collection's indexer looks up by weight set number, and a null result means there is
        // no match.
        var foundWeightSetUsage = _selectedWeightSets[weightSetNumber];
        if (foundWeightSetUsage != null)
        {
            weightSetUsage = foundWeightSetUsage;
            return true;
        }
        else
        {
            weightSetUsage = null;
            return false;
        }
    }
}
