using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects.Enums;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.Services
{
    /// <summary>
    /// The ConvectionCorrection class provides details regarding
    /// which classes of weight set support having the convection uncertainty
    /// correction component applied; and also provides values for correction.
    /// </summary>
    /// <remarks>
    /// The convection correction is dependent on some given weight.  Since it is
    /// independent on the weight in the given instance, the GetCorrection method
    /// is used to return the correction for a given weight.
    /// </remarks>
    public class ConvectionCorrection : IConvectionCorrection
    {
        /// <summary>
        /// Sorted lower bounds mapped to corrections. A weight takes the entry with the largest key
        /// that does not exceed it, so each key slightly above a nominal value starts the next
        /// band. For example, 15 falls in the band starting just above 10 and gets 20, and exactly
        /// 10 gets 10. Weights in the last band map to zero.
        /// </summary>
        private readonly SortedList<decimal, decimal> _corrections = new SortedList<decimal, decimal>
        {
            {  10.0000000000000000m, 10m },
            {  10.0000000000001000m, 20m },
            {  20.0000000000001000m, 50m },
            {  50.0000000000001000m, 100m },
            { 100.0000000000010000m, 200m },
            { 200.0000000000010000m, 500m },
            { 500.0000000000010000m, 1000m },
            {1000.0000000000100000m, 2000m },
            {2000.0000000000100000m, 5000m },
            {5000.0000000000100000m, 10000m },
            {10000.0000000001000000m, 20000m },
            {20000.0000000001000000m, 50000m },
            {50000.0000000001000000m, decimal.Zero }
        };

        /// <summary>
        /// Only these classes get a convection component; the set is narrower than the air buoyancy
        /// set.
        /// </summary>
        private static readonly HashSet<WeightSetClass> _classesWithConvectionComp = new HashSet<WeightSetClass>
        {
            WeightSetClass.E1,
            WeightSetClass.E2,
            WeightSetClass.F1,
            WeightSetClass.Astm0,
            WeightSetClass.Astm1,
            WeightSetClass.Astm2,
            WeightSetClass.Astm3,
        };

        /// <summary>
        /// Gets the set of weight classes which have a convection component.
        /// </summary>
        public IReadOnlyCollection<WeightSetClass> GetClassesWithConvectionCorrection() => _classesWithConvectionComp;

        /// <summary>
        /// Returns the convection correction based on a weight
        /// </summary>
        /// <returns>The correction.</returns>
        public decimal GetCorrection(decimal weight)
        {
            // Weights below the first key, including zero and negative weights, get no correction.
            if (weight < _corrections.Keys[0])
                return decimal.Zero;

            // The scan goes from the highest key downwards, so the first match is the largest
            // lower bound not above the weight.
            for (int i = _corrections.Count - 1; i >= 0; i--)
            {
                if (weight >= _corrections.Keys[i])
                    return _corrections.Values[i];
            }

            return decimal.Zero;
        }
    }
}
