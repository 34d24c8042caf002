using System.Collections.Generic;
using NorreRo.FLV.Processes;

namespace NorreRo.FLV.Services
{
    /// <summary>
    /// Provider whose points are produced only when its rule holds for the given arguments.
    /// </summary>
    internal interface IRuleDefinedPointsProvider
    {
        /// <summary>
        /// Indicates whether provider should generate points or not. Can accept up to <see cref="IIncreasingDecreasingPointsArgs"/> that <see cref="IIncreasingDecreasingPointsProvider.MakePoints"/> method was called with.
        /// </summary>
        /// <param name="args"><see cref="IIncreasingDecreasingPointsArgs"/> that are used to conditionally determine, whether provider will generate points or not</param>
        bool IsRuleApplicable(IIncreasingDecreasingPointsArgs args);

        /// <summary>
        /// Generates additional support points for given <see cref="args"/> <see cref="IIncreasingDecreasingPointsProvider.MakePoints"/> call.
        /// </summary>
        /// <param name="args"><see cref="IIncreasingDecreasingPointsArgs"/> that are used to conditionally determine which support points are attempted to be generated</param>
        IEnumerable<PointDtoPair> GeneratePoints(IIncreasingDecreasingPointsArgs args, bool nullPair = false);
    }
}
