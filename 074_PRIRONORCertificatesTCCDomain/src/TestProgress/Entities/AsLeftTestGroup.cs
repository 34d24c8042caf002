/*
 * Builds the as-left stage of a test group, which stores no completion flag. The group counts as
 * complete whenever all of its tests are finished.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Candidates;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.Extensions;
using PRIRONOR.Certificates.TCC.Domain.TestProgress.ValueObjects;
using ValidationError = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationError;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.TCC.Domain.TestProgress.Entities;

public sealed class AsLeftTestGroup : TestGroup
{
    AsLeftTestGroup(TestGroupId id, IReadOnlyCollection<DeviceTestEntity> tests)
        : base(id, tests)
    {
    }

    /// <summary>
    /// Computed on every read, so it follows test state changes. A group with no tests reports
    /// completed, because All over an empty sequence is true.
    /// </summary>
    public override bool IsCompleted => Tests.AreFinished();
    
    /// <summary>
    /// Follows the same pipeline as the as-found group but uses only the base Validate. Resume data
    /// therefore has no completion check here.
    /// </summary>
    internal static Result<AsLeftTestGroup, IValidationState> Create(
        CreateTestGroupCandidate candidate, IMachineTimeProvider timeProvider) =>
        Validate(candidate).Bind(_ => CreateGroupId(candidate))
            .Combine(
                CreateOrderedTests(candidate, timeProvider), ValidationStateBuilder.Flatten)
            .Map((TestGroupId id, IReadOnlyCollection<DeviceTestEntity> tests) =>
                new AsLeftTestGroup(id, tests));
}
