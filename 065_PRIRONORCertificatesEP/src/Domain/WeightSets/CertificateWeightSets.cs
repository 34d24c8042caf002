/*
 * Keeps a certificate's weight sets in two collections, imported and selected, and sends a
 * SelectedWeightSetsChangedEvent through the dispatcher after each change so listeners receive the
 * merged list. Imported sets take precedence. Selecting skips any set whose number is already
 * imported, importing drops matching numbers from the selection, and lookup checks Imported before
 * Selected. Every mutating method first checks CanEdit, and after Lock clears it, each mutation
 * throws DomainValidationException instead of changing state.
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
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Events;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.EP.Domain.WeightSets
{
    public class CertificateWeightSets : WeightSetsModelBaseEntity, IEditable, ILockable
    {
        private readonly ITypeMapper _mapper;

        /// <summary>
        /// Imported entries come first, then Selected. Distinct uses the default equality of
        /// WeightSetUsageObject, not the number comparer used by the mutating methods.
        /// </summary>
        public override IEnumerable<WeightSetUsageObject> WeightSets => Imported.Concat(Selected).Distinct();

        public WeightSetCollectionEntity Selected { get; private set; } = WeightSetCollectionEntity.Empty;

        public WeightSetCollectionEntity Imported { get; private set; } = WeightSetCollectionEntity.Empty;

        /// <summary>
        /// Starts true. Lock sets it to false, and ValidateLocked then rejects every mutation.
        /// </summary>
        public bool CanEdit { get; protected set; } = true;

        public CertificateWeightSets(IDomainEventDispatcher domainEventDispatcher, ITypeMapper mapper)
            : base(domainEventDispatcher)
        {
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
        }

        /// <summary>
        /// Base-class entry point: the sets are marked as not used and UseCmv is reset to false.
        /// </summary>
        public override Task<Result<Unit,IValidationState>> SetSelectedWeightSets(IEnumerable<WeightSetEntity> weightSets, CancellationToken cancellationToken = new CancellationToken())
        {
            return SetSelectedWeightSets(weightSets, false, false, cancellationToken);
        }

        public async Task<Result<Unit,IValidationState>> SetSelectedWeightSets(IEnumerable<WeightSetEntity> selectedWeightSets, bool used, bool useCmv = false, CancellationToken cancellationToken = new CancellationToken())
        {
            ValidateLocked();
            // Drops sets whose number matches an imported set, so a number lives in only one
            // collection. For example, selecting sets numbered 1 and 2 while 1 is imported keeps
            // only 2.
            var weightSets = selectedWeightSets.Except(Imported.Select(x => x.WeightSet), WeightSetNumberEqualityComparer.Instance);
            // Replace swaps the whole selection rather than adding to it, using the single used
            // flag passed in.
            Selected = Selected.Replace(weightSets, used).Value;
            UseCmv = useCmv;
            // Raised after both the selection and UseCmv change, so the event carries the new
            // values.
            await RaiseChangedEvent(cancellationToken).ConfigureAwait(true);
            // Returns a valid state. A locked entity throws instead of returning a failure.
            return ValidationStateBuilder.Pure();
        }

        private void ValidateLocked()
        {
            if (!CanEdit)
            {
                throw new DomainValidationException("Cannot modify weight sets after they has been locked");
            }
        }

        /// <summary>
        /// Sets the imported weight sets.
        /// </summary>
        /// <remarks>        
        /// This method replaces the weight collection with the new one.
        /// This operation also changes the already selected weight collection. 
        /// </remarks>
        /// <param name="selectedWeightSets">The selected weight sets.</param>
        /// <param name="used">TRUE if the specified weight sets are in use, FALSE otherwise</param>
        /// <returns>Task</returns>
        public Task SetImportedWeightSets(IEnumerable<WeightSetEntity> selectedWeightSets, bool used = true, CancellationToken cancellationToken = new CancellationToken())
        {
            ValidateLocked();
            // Replaces the whole imported collection; it does not merge with the previous imports.
            Imported = Imported.Replace(selectedWeightSets, used).Value;
            // Keeps the selected entries whose number is not among the new imports. The query is
            // bound to the old Selected object, so reassigning Selected below does not affect it.
            var select = Selected.Where(s => !Imported.Any(i => WeightSetNumberEqualityComparer.Instance.Equals(i.WeightSet, s.WeightSet)));
            // The surviving sets are re-added with one used flag that is true if any of them was
            // used. For example, two survivors with flags false and true both come back as used.
            Selected = Selected.Replace(select.Select(s => s.WeightSet), select.Any(wu => wu.Used)).Value;
            // One event is raised after both collections are updated.
            return RaiseChangedEvent(cancellationToken);
        }

        internal Task ClearImportedWeightSets(CancellationToken cancellationToken = default)
        {
            ValidateLocked();
            // Only the imported collection is emptied. Selections dropped by an earlier import are
            // not brought back.
            Imported = WeightSetCollectionEntity.Empty;
            return RaiseChangedEvent(cancellationToken);
        }

        private Task RaiseChangedEvent(CancellationToken cancellationToken)
        {
            // Publishes the merged WeightSets list mapped to DTOs, plus the current UseCmv. The
            // list is materialized with ToList, so later changes to the collections don't alter
            // the event.
            return EventDispatcher.DispatchAsync(new SelectedWeightSetsChangedEvent
            {
                UseCmv = UseCmv,
                SelectedWeightSets = new ReadOnlyCollection<WeightSetDto>(WeightSets.Select(w => _mapper.Map<WeightSetEntity, WeightSetDto>(w.WeightSet)).ToList())
            }, cancellationToken);
        }

        /// <inheritdoc/>
        public override bool TryFindWeightSet(string weightSetNumber, out WeightSetUsageObject weightSetUsage)
        {
            // An empty string also throws ArgumentNullException, not only null.
            if (string.IsNullOrEmpty(weightSetNumber)) { throw new ArgumentNullException(nameof(weightSetNumber)); }
            // The indexer yields null when the number is absent. Because Imported is checked
            // first, an imported match wins.
            var value = Imported[weightSetNumber];
            if (value != null)
            {
                weightSetUsage = value;
                return true;
            }
            value = Selected[weightSetNumber];
            if (value != null)
            {
                weightSetUsage = value;
                return true;
            }
            // On a miss, the out value is null and the method returns false.
            weightSetUsage = null;
            return false;
        }

        /// <inheritdoc/>
        public void Lock()
        {
            CanEdit = false;
        }
    }
}
