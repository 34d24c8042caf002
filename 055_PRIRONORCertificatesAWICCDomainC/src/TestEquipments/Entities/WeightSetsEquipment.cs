/*
 * Holds a certificate's weight sets and derives each set's in-use mark from which uses currently
 * take it. Create checks the candidate and builds a WeightSet from each set candidate.
 * SetUsedWeightSets records, per use, the set numbers it draws on and refreshes the affected sets.
 * UpdateFromList adds newly listed sets and drops unlisted ones that are not in use, so it relies
 * on the marks left by SetUsedWeightSets.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Entities
{
    public sealed class WeightSetsEquipment : Entity
    {
        private readonly List<WeightSet> _weightSets;

        public IReadOnlyCollection<WeightSet> WeightSets => _weightSets.AsReadOnly();

        public bool UseCmv { get; private set; }

        public bool StoreForNextCertificate { get; private set; }

        // The weight sets each use (the NAWI pre-test, the package calibration, each static test) has
        // its test loads built from.
        private readonly Dictionary<object, IReadOnlyCollection<string>> _usedWeightSets = new();

        private WeightSetsEquipment()
        {
        }

        private WeightSetsEquipment(IEnumerable<WeightSet> weightSets, bool useCmv, bool storeForNextCertificate) =>
            (_weightSets, UseCmv, StoreForNextCertificate) = (weightSets.ToList(), useCmv, storeForNextCertificate);

        public static Result<WeightSetsEquipment, IValidationState> Create(WeightSetsEquipmentCandidate candidate) =>
            Validate(candidate)
                .Combine(candidate.WeightSets.Select(x => WeightSet.Create(x)).Aggregate(), ValidationStateBuilder.Flatten)
                .Map(x => (x.Item1.UseCmv, x.Item1.StoreForNextCertificate, WeightSets: x.Item2))
                .Map(x => new WeightSetsEquipment(x.WeightSets, x.UseCmv, x.StoreForNextCertificate));

        private static Result<WeightSetsEquipmentCandidate, IValidationState> Validate(WeightSetsEquipmentCandidate candidate) =>
            ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)));

        /// <summary>
        /// The weight sets the given use builds its test loads from (replacing what it used before): they
        /// are in use; a set the use no longer takes stays in use only while another use takes it.
        /// </summary>
        internal Result<Unit, IValidationState> SetUsedWeightSets(object use, IReadOnlyCollection<string> weightSetNumbers)
        {
            var before = _usedWeightSets.TryGetValue(use, out var previous) ? previous : Array.Empty<string>();
            // A null list counts as empty, so passing null releases every set this use held.
            _usedWeightSets[use] = weightSetNumbers ?? Array.Empty<string>();
            // Only sets in the old or new list are revisited. Example: a use held W1 and W2 and
            // now gives W2 and W3; W2 and W3 end up in use, and W1 goes out of use unless another
            // use still lists it.
            foreach (var set in _weightSets.Where(x => before.Contains(x.Id) || _usedWeightSets[use].Contains(x.Id)))
                set.SetInUse(_usedWeightSets.Values.Any(numbers => numbers.Contains(set.Id)));
            return ValidationStateBuilder.Pure();
        }

        public Result<Unit, IValidationState> UpdateFromList(IReadOnlyCollection<WeightSetCandidate> newItems) =>
           ValidationStateBuilder.Pure()
                .Bind(_ => newItems.Where(item => !_weightSets.Exists(x => x.Id == item.Number))
                                   .Select(cand => WeightSet.Create(cand))
                                   .Aggregate())
                .Tap(c => _weightSets.AddRange(c))
                .Tap(_ => _weightSets.RemoveAll(item => !newItems.Any(ni => ni.Number == item.Id) && !item.InUse))
                .AsUnit();
    }
}
