/*
 * Validates three kinds of test-summary candidates and returns either success (Unit) or a
 * validation state holding the collected errors. Each IsSatisfiedBy overload throws
 * ArgumentNullException for a null candidate, then starts a ValidationStateBuilder and chains rule
 * checks whose failures are appended to it.
 */
using System;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.TCC.Domain.Certificate.Candidates;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent.ValidationExtensions;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.Specifications
{
    /// <summary>
    /// One class serves as the specification for all three candidate types, and the overload is
    /// chosen by the candidate type passed in.
    /// </summary>
    public class TestSummarySpecifications :
        ISpecification<CreateComponentTestSummaryCandidate>,
        ISpecification<CreateTestProgressSummaryCandidate>,
        ISpecification<CalibrationDatesCandidate>
    {
        /// <summary>
        /// A null ComponentId or DeviceTests each adds its own error. The collection rules run only
        /// when DeviceTests is non-null, so a null list reports just the NotNull error. With an
        /// empty list, Count &gt; 0 fails but every All(...) rule passes, because All is true on an
        /// empty sequence, so only the empty-collection error appears. Each test must be FINISHED,
        /// match the candidate's ComponentId and ComponentType, and have a non-default
        /// FinishTestDate.
        /// </summary>
        public Result<Unit, IValidationState> IsSatisfiedBy(CreateComponentTestSummaryCandidate candidate) =>
            ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                .Ignore()
                .AppendErrors(candidate.ComponentId.AutoRequireArgument(nameof(candidate.ComponentId)).NotNull().Errors)
                .AppendErrors(candidate.DeviceTests.AutoRequireArgument(nameof(candidate.DeviceTests)).NotNull().Errors)
                .CheckIf(candidate.DeviceTests != null, _ =>
                    ValidationStateBuilder.Pure()
                        .AppendErrors(candidate.DeviceTests.AutoRequireArgument()
                            .Must(tests => tests.Count > 0, TestSummaryErrors.TestCollectionCannotBeEmpty()).Errors)
                        .AppendErrors(candidate.DeviceTests.AutoRequireArgument()
                            .Must(tests => tests.All(t => t.State == Shared.Types.TestState.FINISHED),
                                TestSummaryErrors.SomeTestsAreNotFinished()).Errors)
                        .AppendErrors(candidate.DeviceTests.AutoRequireArgument()
                            .Must(tests => tests.All(t =>
                                        t.ComponentId == candidate.ComponentId &&
                                        t.ComponentType == candidate.ComponentType
                                    ),
                                TestSummaryErrors.TestsMustBeOfSameComponentTypeAndId()).Errors)
                        .AppendErrors(candidate.DeviceTests.AutoRequireArgument()
                            .Must(tests => tests.All(t =>
                                        t.FinishTestDate.HasValue &&
                                        t.FinishTestDate.Value != default
                                    ),
                                TestSummaryErrors.CertificateDatesCannotBeEmpty()).Errors)
                );

        /// <summary>
        /// Uses the null, empty and FINISHED rules of the component summary but skips the component
        /// match and finish-date checks.
        /// </summary>
        public Result<Unit, IValidationState> IsSatisfiedBy(CreateTestProgressSummaryCandidate candidate) =>
            ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                .Ignore()
                .AppendErrors(candidate.DeviceTests.AutoRequireArgument(nameof(candidate.DeviceTests)).NotNull().Errors)
                .AppendErrorsIf(candidate.DeviceTests != null, _ =>
                    candidate.DeviceTests.AutoRequireArgument()
                    .Must(tests => tests.Count > 0, TestSummaryErrors.TestCollectionCannotBeEmpty()).Errors)
                .AppendErrorsIf(candidate.DeviceTests != null, _ =>
                    candidate.DeviceTests.AutoRequireArgument()
                    .Must(tests => tests.All(t => t.State == Shared.Types.TestState.FINISHED),
                        TestSummaryErrors.SomeTestsAreNotFinished()).Errors);

        /// <summary>
        /// Example: AsFound empty and AsLeft set to its default value yields only the NotDefault
        /// error for AsLeft. With both empty, only the "as found or as left required" error
        /// appears.
        /// </summary>
        public Result<Unit, IValidationState> IsSatisfiedBy(CalibrationDatesCandidate candidate) =>
            ValidationStateBuilder.Pure(candidate ?? throw new ArgumentNullException(nameof(candidate)))
                .Ignore()
                .AppendErrorIf(!candidate.AsFound.HasValue && !candidate.AsLeft.HasValue,
                    TestSummaryErrors.AsFoundOrAsLeftCertificationDateIsRequired())
                .AppendErrorsIf(candidate.AsFound.HasValue,
                    _ => candidate.AsFound.AutoRequireArgument().NotDefault().Errors)
                .AppendErrorsIf(candidate.AsLeft.HasValue,
                    _ => candidate.AsLeft.AutoRequireArgument().NotDefault().Errors);
    }
}
