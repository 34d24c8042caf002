using System.Collections.Generic;
using PRIRONOR.Certificates.EP.Services.AccImport.Impl.DataXml;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Converters;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Impl.Mapping
{
    /// <summary>
    /// Finds the weights an imported test load used among the weight sets of the certificate.
    /// </summary>
    internal static class WeightSearchHelper
    {
        /// <summary>
        /// Each imported weight is looked up in its set by nominal value, unit and (where known)
        /// conventional value; two equal weights of a set take two different weights of it. False when a
        /// weight has no match.
        /// </summary>
        internal static bool TryMapWeights(IWeightSetsProvider weightSetsProvider, IEnumerable<TestWeight> weights, out WeightId[] weightIds)
        {
            weightIds = null;
            if (weightSetsProvider == null || weights == null)
            {
                return false;
            }

            var found = new List<WeightId>();
            foreach (var weight in weights)
            {
                var candidates = weightSetsProvider.TryFindWeights(new WeightSearchParams
                {
                    WeightSetNumber = weight.WeightSetNumber,
                    NominalValue = weight.Nominal,
                    ConventionalValue = weight.ConventionalSpecified ? weight.Conventional : (decimal?)null,
                    Unit = MassUnitOfMeasureConverter.Instance.ConvertToEnum(weight.Uom)
                });
                if (candidates.IsFailure)
                {
                    return false;
                }

                WeightId match = null;
                foreach (var candidate in candidates.Value)
                {
                    if (candidate.WeightId != null && !found.Contains(candidate.WeightId))
                    {
                        match = candidate.WeightId;
                        break;
                    }
                }

                if (match == null)
                {
                    return false;
                }

                found.Add(match);
            }

            weightIds = found.ToArray();
            return true;
        }
    }
}
