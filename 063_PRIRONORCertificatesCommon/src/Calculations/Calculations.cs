/*
 * Declares the contracts for weighing calculations: filling weight baskets toward a value in
 * grams, standard deviation and best-load choice, and picking weight sets or single weights for a
 * gram value, plus a CMV result.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Common.Calculations {
    public interface IFillWholeBasketStrategy {
        (WeightEquipment[] equipment, double value) FillWholeBaskets(WeightEquipment[] weightBaskets, double valueInGrams);
    }

    public interface IGeneralCalculations {
        double GetStandardDeviation(IList<double> values);
        double GetBestPossibleLoad(double min, double max);
        /// <summary>
        /// The largest flag defaults to true, so callers that leave it out get that mode.
        /// </summary>
        double GetBestPossibleLoadBrute(double min, double max, bool largest = true);
    }

    public interface IWeightSelection {
        IList<WeightEquipment> SelectAppropriateWeightSets(IEnumerable<WeightEquipment> equipment, double valueInGrams, bool useCmv);
        IList<WeightEquipment.Detail> SelectAppropriateWeights(IEnumerable<WeightEquipment> equipment, double valueInGrams, bool useCmv);
        CmvResult GetCmv(IEnumerable<WeightEquipment> equipment, double value, string uom, bool useCmv);
    }
}
