/*
 * Lazily turns each non-null substitution weight into a pair whose increasing and decreasing parts
 * are the same point. Positions count from 1 over non-null weights only, so [100, null, 300] gives
 * positions 1 and 2; a null weight list yields nothing.
 */
using System.Collections.Generic;

namespace NorreRo.FLV.Services.Implementations.ErrorOfIndication
{
    internal class SubstitutionPointsProvider : IPointsDependentPointsProvider
    {
        public IEnumerable<PointDtoPair> GeneratePoints(IEnumerable<PointDtoPair> mandatoryPoints, IIncreasingDecreasingPointsArgs args)
        {
            if (args.SubstitutionWeights != null)
            {
                var position = 1;
                foreach (var weight in args.SubstitutionWeights)
                {
                    if (!weight.HasValue)
                    {
                        continue;
                    }

                    var point = new PointDto { Position = position++, Weight = weight.Value };
                    yield return new PointDtoPair(point, point);
                }
            }
        }
    }
}
