/*
 * Holds the description of one test weight as an immutable value object: its nominal mass in
 * grams, its tolerance and uncertainty, and the class and system of the set it belongs to. The
 * constructor sets all five values, and they only have getters.
 */
using CSharpFunctionalExtensions;
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects.Enums;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects
{
    public class Weight : ValueObject
    {
        public decimal NominalInGrams { get; }
        public decimal ToleranceInUoMOfWeight { get; }
        public decimal UncertaintyInUoMOfWeight { get; }
        public WeightSetClass Class { get; }
        public WeightSystem WeightSystem { get; }

        public Weight(decimal nominalInGrams,
            decimal toleranceInUoMOfWeight,
            decimal uncertaintyInUoMOfWeight,
            WeightSetClass weightSetClass,
            WeightSystem weightSystem)
        {
            NominalInGrams = nominalInGrams;
            ToleranceInUoMOfWeight = toleranceInUoMOfWeight;
            UncertaintyInUoMOfWeight = uncertaintyInUoMOfWeight;
            Class = weightSetClass;
            WeightSystem = weightSystem;
        }

        /// <summary>
        /// Equality and hashing use all five values, so two weights match only when nominal,
        /// tolerance, uncertainty, class and system all agree.
        /// </summary>
        protected override IEnumerable<object> GetEqualityComponents()
        {
            yield return NominalInGrams;
            yield return ToleranceInUoMOfWeight;
            yield return UncertaintyInUoMOfWeight;
            yield return Class;
            yield return WeightSystem;
        }
    }
}
