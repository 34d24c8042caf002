/*
 * Keeps a set of weight-set usage objects keyed by the weight set number string, and supports
 * lookup of a whole set or of a single weight inside it. The dictionary is filled when the
 * collection is constructed. Replace returns a new collection with fresh entries and leaves this
 * one untouched. ChangeWeightSetUsage, by contrast, swaps an entry in place in this instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSets
{
    public class WeightSetCollectionEntity : IWeightSetCollection
    {
        /// <summary>
        /// Shared instance with no entries. ChangeWeightSetUsage on it always fails validation
        /// because no key exists, so that method leaves it empty.
        /// </summary>
        public static readonly WeightSetCollectionEntity Empty = new WeightSetCollectionEntity();

        Dictionary<string, WeightSetUsageObject> _weightSets;

        private WeightSetCollectionEntity()
        {
            _weightSets = new Dictionary<string, WeightSetUsageObject>();
        }

        public WeightSetCollectionEntity(IEnumerable<WeightSetUsageObject> weights)
        {
            if (weights == null)
            {
                throw new ArgumentNullException(nameof(weights));
            }

            // The key is each weight set's number. ToDictionary throws ArgumentException if two
            // entries share a number.
            _weightSets = weights.ToDictionary(x => x.WeightSet.Id.Value);
        }

        public int Count => _weightSets.Count;

        public WeightSetUsageObject this[WeightSetNumber weightSetNumber]
        {
            // A number that is not present yields null rather than an exception.
            get => _weightSets.TryGetValue(weightSetNumber?.Value, out var ws) ? ws : null;
        }

        public WeightSetUsageObject this[string weightSetNumber]
        {
            get => _weightSets.TryGetValue(weightSetNumber, out var ws) ? ws : null;
        }

        public IEnumerator<WeightSetUsageObject> GetEnumerator()
        {
            return _weightSets.Values.GetEnumerator();
        }

        /// <summary>
        /// The lookup has two steps. The weight id's set number selects the set, then the first
        /// element whose WeightId equals weightId is returned. item stays null whenever the method
        /// returns false.
        /// </summary>
        public bool TryFindWeight(WeightId weightId, out WeightSetItemObject item)
        {
            item = null;
            if (!_weightSets.TryGetValue(weightId?.WeightSetNumber.Value, out var ws))
            {
                return false;
            }

            item = ws.WeightSet.Elements.FirstOrDefault(x => x.WeightId == weightId);
            return item != null;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Builds a new collection from weightSets. A set already present keeps its stored Used
        /// flag, only new numbers take the used argument, and sets missing from weightSets are
        /// dropped. Example: existing A with used=true, and input A and B with used=false, gives A
        /// true and B false.
        /// </summary>
        public Result<WeightSetCollectionEntity, IValidationState> Replace(
            IEnumerable<WeightSetEntity> weightSets,
            bool used)
        {
            var state = ValidationStateBuilder.Pure()
                .AppendErrors(weightSets.AutoRequireArgument().NotNull().Errors);

            if (state.IsSuccess)
            {
                // The items are folded into a linked list inside a validation result and only then
                // wrapped in a new entity. A number repeated in weightSets makes that
                // constructor's ToDictionary throw.
                return weightSets.Select(ws =>
                                 _weightSets.TryGetValue(ws.Id.Value, out var value)
                                     ? WeightSetUsageObject.Create(ws, value.Used)
                                     : WeightSetUsageObject.Create(ws, used))
                                 .Fold((collection, item) => LinkedList.Append(collection, item), ValidationStateBuilder.Pure<LinkedList<WeightSetUsageObject>>())
                                 .Bind(newCollection => ValidationStateBuilder.Pure(new WeightSetCollectionEntity(newCollection.AsEnumerable())));
            }

            return state.ConvertFailure<WeightSetCollectionEntity>();
        }

        public Result<Unit, IValidationState> ChangeWeightSetUsage(string weightSetNumber, bool used)
        {
            // Validation comes first: the number must be non-empty and already present. The Check
            // step reads the entry through the dictionary indexer, which throws for a missing key.
            return ValidationStateBuilder.Pure()
                .AppendErrors(weightSetNumber.AutoRequireArgument()
                                  .NotNullOrEmpty()
                                  .Must(x => _weightSets.ContainsKey(weightSetNumber),
                                        $"Weight set with number {weightSetNumber} not found")
                                  .Errors)
                .Check(_ =>
                {
                    var current = _weightSets[weightSetNumber];
                    // When the flag already matches, nothing changes and the existing usage object
                    // stays in place.
                    if (current.Used == used)
                    {
                        return ValidationStateBuilder.Pure();
                    }

                    // The new usage object keeps the same weight set with only the flag changed,
                    // and it replaces the old entry only inside its own successful Check.
                    return WeightSetUsageObject.Create(current.WeightSet, used).Check(item =>
                    {
                        _weightSets[weightSetNumber] = item;
                        return ValidationStateBuilder.Pure();
                    });
                });
        }
    }
}
