using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Domain.TestLoadData
{
    /// <summary>
    /// The shorter forms the EP models call: no tare, a full load required and no cancellation
    /// unless given.
    /// </summary>
    public static class TestLoadFactoryExtensions
    {
        public static Task<Result<ITestLoad, IValidationState>> CreateTestLoadFromWeightSets(this ITestLoadFactory factory,
            RangedNumeric testLoadValue, IEnumerable<WeightId> usedWeightIds, RangedNumeric? tare = null, bool allowUnfilledLoad = false) =>
            factory.CreateTestLoadFromWeightSets(testLoadValue, usedWeightIds, tare, allowUnfilledLoad, CancellationToken.None);

        public static Task<Result<ITestLoad, IValidationState>> CreateTestLoadFromWeightSets(this ITestLoadFactory factory,
            RangedNumeric testLoadValue, RangedNumeric? tare = null, bool allowUnfilledLoad = false) =>
            factory.CreateTestLoadFromWeightSets(testLoadValue, tare, allowUnfilledLoad, CancellationToken.None);
    }
}
