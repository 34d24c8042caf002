using System;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ValidationMessages;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate
{
    /// <summary>
    /// Why packages of the dynamic test load definition are tested without eccentricity. A reason is required
    /// when a package does not require the eccentricity test; the open reason (Other) needs an explanation and is
    /// refused when the project disables fixed and open remarks.
    /// </summary>
    public class ArticleCertificateRemarks : DomainAggregateRoot<Guid>
    {
        private ArticleCertificateRemarks()
        {
        }

        private ArticleCertificateRemarks(NoEccentricityTestReason reason, string reasonExplanation)
        {
            Id = Guid.NewGuid();
            Reason = reason;
            ReasonExplanation = reasonExplanation;
        }

        public NoEccentricityTestReason Reason { get; private set; }

        public string ReasonExplanation { get; private set; }

        public static Result<ArticleCertificateRemarks, IValidationState> Create(ArticleCertificateRemarksCandidate candidate,
            DynamicTestLoadDefinition definition, bool openRemarksDisabled) =>
            Validate(candidate, definition, openRemarksDisabled)
                .Map(() => new ArticleCertificateRemarks(ToReason(candidate), candidate.ReasonExplanation));

        public Result<Unit, IValidationState> Update(ArticleCertificateRemarksCandidate candidate,
            DynamicTestLoadDefinition definition, bool openRemarksDisabled) =>
            Validate(candidate, definition, openRemarksDisabled)
                .Tap(() =>
                {
                    Reason = ToReason(candidate);
                    ReasonExplanation = candidate.ReasonExplanation;
                });

        public static Result<Unit, IValidationState> Validate(ArticleCertificateRemarksCandidate candidate,
            DynamicTestLoadDefinition definition, bool openRemarksDisabled)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            var reasonGiven = !string.IsNullOrWhiteSpace(candidate.Reason);
            var reasonNeeded = definition?.Articles.Any(x => !x.RequiresEccentricityCalibration) == true;
            var open = reasonGiven && NoEccentricityTestReason.Create(candidate.Reason).Map(x => x == NoEccentricityTestReason.Other)
                .Match(x => x, _ => false);

            return ValidationStateBuilder.Pure()
                .AppendErrorIf(!reasonGiven && reasonNeeded, ArticleCertificateRemarksErrors.ReasonRequired(nameof(Reason)))
                .AppendErrors(reasonGiven ? NoEccentricityTestReason.Create(candidate.Reason).AsUnit() : ValidationStateBuilder.Pure())
                .AppendErrorIf(open && openRemarksDisabled, ArticleCertificateRemarksErrors.CertificateRemarksNotAllowed(nameof(Reason)))
                .AppendErrorIf(open && !openRemarksDisabled && string.IsNullOrWhiteSpace(candidate.ReasonExplanation),
                    ArticleCertificateRemarksErrors.ReasonExplanationRequired(nameof(ReasonExplanation)));
        }

        private static NoEccentricityTestReason ToReason(ArticleCertificateRemarksCandidate candidate) =>
            string.IsNullOrWhiteSpace(candidate.Reason)
                ? null
                : NoEccentricityTestReason.Create(candidate.Reason).Match(x => x, _ => null);
    }
}
