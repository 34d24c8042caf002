using System.Collections.Generic;

namespace NorreRo.FLV.Services
{
    /// <summary>
    /// Rules may depend on one another through registration order, so a rule sees points already
    /// produced by its dependencies.
    /// </summary>
    internal interface IPointsDependentDeduplicationRule
    {
        /// <summary>
        /// Deduplicates the <see cref="collection"/> through skipping points here with results already present in <see cref="dependingCollection"/>.
        /// </summary>
        /// <returns><see cref="PointDtoPair"/></returns>
        IEnumerable<PointDtoPair> Deduplicate(IEnumerable<PointDtoPair> collection,
            IEnumerable<PointDtoPair> dependingCollection,
            IIncreasingDecreasingPointsArgs pointsArgs);
    }
}
