/*
 * Gives weight-set models a shared base. Subclasses supply the selected sets, the way they are
 * replaced, and lookup of a set by number. The base builds weight lookup, filtered search and the
 * CMV toggle on top of that lookup. `CanEdit` starts true, and `Lock` turns it off. After that,
 * `SetUseCmvAsync` throws. Changes to `UseCmv` are announced through the injected domain event
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Events;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSetData
{
    public abstract class WeightSetsModelBase : IWeightSetsModel
    {
        protected IDomainEventDispatcher EventDispatcher { get; }

        protected WeightSetsModelBase(IDomainEventDispatcher domainEventDispatcher)
        {
            EventDispatcher = domainEventDispatcher ?? throw new ArgumentNullException(nameof(domainEventDispatcher));
        }

        public bool CanEdit { get; protected set; } = true;

        public bool UseCmv { get; protected set; }

        /// <summary>
        /// The editability check comes before the no-change check, so a locked model throws even
        /// when the value would not change. The property is set before the event is dispatched. No
        /// event is sent when the value is unchanged.
        /// </summary>
        public virtual Task SetUseCmvAsync(bool useCmv, CancellationToken cancellationToken = default)
        {
            if (!CanEdit)
                throw new DomainModelException("Selected weight sets are not editable");
            if (UseCmv == useCmv)
                return Task.CompletedTask;
            UseCmv = useCmv;
            return EventDispatcher.DispatchAsync(new UseCmvChangedEvent{UseCmv = useCmv}, cancellationToken);
        }

        public abstract IEnumerable<WeightSetUsage> WeightSets { get; }

        public abstract Task SetSelectedWeightSets(IEnumerable<WeightSet> weightSets,
            CancellationToken cancellationToken = default);
        /// <summary>
        /// Set lookup is delegated to the subclass's `TryFindWeightSet`. The weight is then matched
        /// by its full id within that set.
        /// </summary>
        public bool TryFindWeight(WeightId weightId, out WeightSetItem weight)
        {
            if (!TryFindWeightSet(weightId.WeightSetNumber.Value, out var weightSet))
            {
                weight = null;
                return false;
            }
            weight = weightSet.WeightSet.Elements.FirstOrDefault(x => x.WeightId == weightId);
            return weight != null;
        }

        /// <summary>
        /// Throws a `DomainModelException` that names the set number and weight number.
        /// </summary>
        public WeightSetItem FindWeight(WeightId weightId)
        {
            if (TryFindWeight(weightId, out var weight))
                return weight;
            throw new DomainModelException($"Weight {weightId.WeightSetNumber}/{weightId.WeightNo} not found");
        }

        public abstract bool TryFindWeightSet(string weightSetNumber, out WeightSetUsage weightSetUsage);

        /// <summary>
        /// The search requires a set number and at least one of the nominal and conventional
        /// values. An unknown set yields an empty sequence rather than an exception. The other
        /// values and epsilons are passed through to `FilterWeights` unchanged.
        /// </summary>
        public IEnumerable<WeightSetItem> TryFindWeights(WeightSearchParams searchParams)
        {
            if (searchParams == null) throw new ArgumentNullException(nameof(searchParams));
            if (string.IsNullOrEmpty(searchParams.WeightSetNumber))
                throw new ArgumentException("WeightSetNumber is required", nameof(searchParams));
            if (!searchParams.NominalValue.HasValue && !searchParams.ConventionalValue.HasValue)
                throw new ArgumentException("Nominal or conventional value is required", nameof(searchParams));
            if (!TryFindWeightSet(searchParams.WeightSetNumber, out var weights))
                return Enumerable.Empty<WeightSetItem>();
            var par = new FilterWeightsParams
            {
                NominalValue = searchParams.NominalValue,
                NominalEpsilon = searchParams.NominalCompareEpsilon,
                ConventionalValue = searchParams.ConventionalValue,
                ConventionalEpsilon = searchParams.ConventionalCompareEpsilon,
                ToleranceValue = searchParams.ToleranceValue,
                ToleranceEpsilon = searchParams.ToleranceCompareEpsilon,
                UncertaintyValue = searchParams.UncertaintyValue,
                UncertaintyEpsilon = searchParams.UncertaintyCompareEpsilon,
                Unit = searchParams.Unit
            };
            return weights.WeightSet.FilterWeights(par);
        }

        /// <summary>
        /// This class has no way to undo the lock. Only subclasses can set `CanEdit` again through
        /// its protected setter.
        /// </summary>
        public void Lock()
        {
            CanEdit = false;
        }
    }
}
