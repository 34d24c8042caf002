/*
 * Contract for producing PointDtoPair values from a single IIncreasingDecreasingPointsArgs bundle.
 */
using NorreRo.FLV.Services;
using PRIRONOR.Certificates.FLV.Models;
using System.Collections.Generic;

namespace NorreRo.FLV.Services
{
    public interface IIncreasingDecreasingPointsProvider
    {
        IEnumerable<PointDtoPair> MakePoints(IIncreasingDecreasingPointsArgs args);
    }
}
