using System.Collections.Generic;
using NorreRo.FLV.Processes;

namespace NorreRo.FLV.Services
{
    /// <summary>
    /// Determines a public interface for <see cref="IIncreasingDecreasingPointsProvider"/> that wish to utilize already generated and deduplicated mandatory points.
    /// </summary>
    internal interface IPointsDependentPointsProvider
    {
        /// <summary>
        /// Generates additional support points, possibly relying on already generated and deduplicated <see cref="mandatoryPoints"/>.
        /// </summary>
        /// <param name="mandatoryPoints">Already deduplicated points. Provided in case provider will decide to make stuff based on them.</param>
        /// <param name="args"><see cref="IIncreasingDecreasingPointsArgs"/> that are used in point generation</param>
        IEnumerable<PointDtoPair> GeneratePoints(IEnumerable<PointDtoPair> mandatoryPoints, 
            IIncreasingDecreasingPointsArgs args);
    }
}
