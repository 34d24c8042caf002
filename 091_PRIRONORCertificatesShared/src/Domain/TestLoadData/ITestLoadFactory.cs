/*
 * Builds test loads asynchronously; each call returns either an ITestLoad or a validation state. A
 * load starts from a ranged value and an optional tare, with its weights given as weight
 * references, as weight ids, or not at all. Cloning copies an existing load through the same
 * result type. The allowUnfilledLoad flag lets the caller accept a load whose Filled property
 * would be false.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using WR = PRIRONOR.Certificates.Shared.Types.WeightReference;

namespace PRIRONOR.Certificates.Shared.Domain.TestLoadData
{
    /// <summary>Creates a test load.</summary>
    public interface ITestLoadFactory
    {
        /// <summary>Generates a new test load.</summary>
        Task<Result<ITestLoad, IValidationState>> GenerateTestLoad(
            RangedNumeric testLoadValue,
            IEnumerable<WR> usedWeightIds,
            RangedNumeric? tare,
            bool allowUnfilledLoad,
            CancellationToken cancellationToken);

        /// <summary>
        /// Takes the weights as plain WeightId values instead of weight references.
        /// </summary>
        Task<Result<ITestLoad, IValidationState>> CreateTestLoadFromWeightSets(
            RangedNumeric testLoadValue,
            IEnumerable<WeightId> usedWeightIds,
            RangedNumeric? tare,
            bool allowUnfilledLoad,
            CancellationToken cancellationToken);

        /// <summary>
        /// Takes no weight list, so which weights make up the load is left to the implementation.
        /// </summary>
        Task<Result<ITestLoad, IValidationState>> CreateTestLoadFromWeightSets(
            RangedNumeric testLoadValue,
            RangedNumeric? tare,
            bool allowUnfilledLoad,
            CancellationToken cancellationToken);

        /// <summary>Clones the test load.</summary>
        Task<Result<ITestLoad, IValidationState>> Clone(
            ITestLoad testLoad,
            CancellationToken cancellationToken);
    }
}
