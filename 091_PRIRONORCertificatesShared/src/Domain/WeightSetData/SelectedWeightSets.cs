/*
 * Keeps the chosen weight sets, each wrapped in a WeightSetUsage with a used flag, and publishes a
 * SelectedWeightSetsChangedEvent with the sets mapped to WeightSetDto at construction and on each
 * replacement. The constructor renumbers the sets in the order given. SetSelectedWeightSets swaps
 * in a whole new collection and keeps the used flag of sets whose number was already selected.
 * TryFindWeightSet looks a usage up by weight set number. Replacing the selection is refused
 * unless the instance was built as editable.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.Shared.Application.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Events;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSetData
{
    public class SelectedWeightSets : WeightSetsModelBase
    {
        /// <summary>
        /// Converts each WeightSet into a WeightSetDto for the event payloads.
        /// </summary>
        private readonly ITypeMapper _mapper;

        /// <summary>
        /// Replaced as a whole by SetSelectedWeightSets, never changed in place, so
        /// SelectedWeightSetUsage always returns the current instance.
        /// </summary>
        private WeightSetCollection _selectedWeightSets;

        public IReadOnlyCollection<WeightSetUsage> SelectedWeightSetUsage => _selectedWeightSets;

        public override IEnumerable<WeightSetUsage> WeightSets => SelectedWeightSetUsage;

        public SelectedWeightSets(
            IDomainEventDispatcher domainEventDispatcher,
            bool useCmv,
            IEnumerable<WeightSetUsage> weightSets,
            bool editable,
            ITypeMapper mapper)
            : base(domainEventDispatcher)
        {
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            if (weightSets == null)
                throw new ArgumentNullException(nameof(weightSets));
            CanEdit = editable;
            // The indexed Select calls ChangeOrder with 1, 2, 3 and so on in input order. Because
            // Select is deferred, the renumbering happens when the sequence is enumerated.
            _selectedWeightSets = new WeightSetCollection(
                weightSets.Select(
                    (w, i) =>
                    {
                        w.WeightSet.ChangeOrder(i + 1);
                        return w;
                    }));
            UseCmv = useCmv;
            // The constructor dispatches synchronously, so handlers see the initial selection
            // before the constructed object reaches the caller.
            EventDispatcher.Dispatch(new SelectedWeightSetsChangedEvent
            {
                UseCmv = useCmv,
                SelectedWeightSets = new ReadOnlyCollection<WeightSetDto>(
                    _selectedWeightSets.Select(w => _mapper.Map<WeightSet, WeightSetDto>(w.WeightSet)).ToList())
            });
        }

        public override Task SetSelectedWeightSets(
            IEnumerable<WeightSet> weightSets,
            CancellationToken cancellationToken = default)
        {
            // CanEdit is set once from the editable constructor argument.
            if (!CanEdit)
                throw new DomainModelException("Selected weight sets are not editable");
            if (weightSets == null)
                throw new ArgumentNullException(nameof(weightSets));
            // Keying by WeightSetNumber makes ToDictionary throw ArgumentException if two incoming
            // sets share a number. The existing lookup below is built the same way.
            var newWeightsLookUp = weightSets.ToDictionary(x => x.WeightSetNumber);
            var existingWeightSetLookUp = SelectedWeightSetUsage.ToDictionary(x => x.WeightSet.WeightSetNumber);
            // Example: with A (used) and B (unused) selected, passing A and C gives A with Used
            // still true and C with Used false, and B is dropped. No ChangeOrder call happens
            // here, unlike in the constructor.
            var newSelectedWeightSetUsages = newWeightsLookUp.Values
                .Select(
                    x =>
                        existingWeightSetLookUp.TryGetValue(x.WeightSetNumber, out var usedWeightSetUsage) 
                            ? new WeightSetUsage(x, usedWeightSetUsage.Used) 
                            : new WeightSetUsage(x, false));
            // The collection is swapped before dispatching, so event handlers and later lookups
            // already see the new selection.
            _selectedWeightSets = new WeightSetCollection(newSelectedWeightSetUsages);
            return
                EventDispatcher.DispatchAsync(
                    new SelectedWeightSetsChangedEvent
                    {
                        UseCmv = UseCmv,
                        SelectedWeightSets = new ReadOnlyCollection<WeightSetDto>(
                            _selectedWeightSets.Select(w => _mapper.Map<WeightSet, WeightSetDto>(w.WeightSet)).ToList())
                    },
                    cancellationToken);
        }

        public override bool TryFindWeightSet(
            string weightSetNumber,
            out WeightSetUsage weightSetUsage)
        {
            // Both null and empty numbers throw ArgumentNullException.
            if (string.IsNullOrEmpty(weightSetNumber))
                throw new ArgumentNullException(nameof(weightSetNumber));

            // The indexer gives null when no selected set has this number; a non-null result
            // carries the usage in Value.
            var selectedWeightSet = _selectedWeightSets[weightSetNumber];
            if (selectedWeightSet != null)
            {
                weightSetUsage = selectedWeightSet.Value;
                return true;
            }
            
            weightSetUsage = default;
            return false;
        }
    }
}
