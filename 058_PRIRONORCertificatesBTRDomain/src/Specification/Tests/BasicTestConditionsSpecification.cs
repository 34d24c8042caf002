using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests;
using PRIRONOR.Certificates.BTR.Domain.Context.Tests.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.BTR.Domain.Specification.Tests
{
    /// <summary>
    /// At least one stage is tested: as found and as left are not both skipped, and a malfunctioning device (tested as
    /// found only) does not skip as found. Once a stage holds a confirmed reading it cannot be skipped any more, nor
    /// can the device then be called malfunctioning when as left is under way.
    /// </summary>
    public class BasicTestConditionsSpecification :
        ISpecification<BasicTestConditionsCandidate>,
        ISpecification<DeviceTestsAggregate, BasicTestConditionsCandidate>,
        ISpecification<BasicTestRemarksCandidate>
    {
        public const int RemarksMaxLength = 500;

        public Result<Unit, IValidationState> IsSatisfiedBy(BasicTestConditionsCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            return ValidationStateBuilder.Pure()
                .AppendErrorIf(candidate.SkipAsFound && candidate.SkipAsLeft,
                    ValidationError.Error(nameof(candidate.SkipAsLeft), "As found and as left cannot both be skipped"))
                .AppendErrorIf(candidate.MalfunctioningDevice && candidate.SkipAsFound,
                    ValidationError.Error(nameof(candidate.MalfunctioningDevice), "A malfunctioning device is tested as found"));
        }

        public Result<Unit, IValidationState> IsSatisfiedBy(DeviceTestsAggregate target, BasicTestConditionsCandidate candidate)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));

            var asFoundStarted = target.AsFound?.AnyConfirmed == true;
            var asLeftStarted = target.AsLeft?.AnyConfirmed == true;
            return IsSatisfiedBy(candidate)
                .AppendErrorIf(candidate.SkipAsFound && asFoundStarted,
                    ValidationError.Error(nameof(candidate.SkipAsFound), "As found holds confirmed readings"))
                .AppendErrorIf((candidate.SkipAsLeft || candidate.MalfunctioningDevice) && asLeftStarted,
                    ValidationError.Error(nameof(candidate.SkipAsLeft), "As left holds confirmed readings"));
        }

        public Result<Unit, IValidationState> IsSatisfiedBy(BasicTestRemarksCandidate candidate) =>
            ValidationStateBuilder.Pure()
                .AppendErrors(candidate.Remarks.AutoRequireArgument(nameof(candidate.Remarks)).NotLongerThan(RemarksMaxLength).Errors);
    }
}
