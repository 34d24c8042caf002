using System;
using System.Linq;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.ValidationErrors;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesSummary.Aggregates
{
    /// <summary>
    /// The certificate's closing statement (which must fit the stages tested), optional remarks
    /// and comments.
    /// </summary>
    public sealed class CertificateSummary : AggregateRoot<string>
    {
        private CertificateSummary()
        {
        }

        public CertificateStatement CertificateStatement { get; private set; }
        public OptionalRemarks OptionalRemarks { get; private set; }
        public string Comments { get; private set; }
        public bool ProvideCustomerMIDAssessment { get; private set; }
        public bool DisplayBeltSpeedWarning { get; private set; }

        public static Result<CertificateSummary, IValidationState> Create(CertificateSummaryCandidate candidate) =>
            Validate(candidate)
                .Bind(_ => CertificateStatement.Create(StatementOf(candidate)))
                .Bind(statement => OptionalRemarks.Create(candidate.OptionalRemarks ?? new OptionalRemarksCandidate())
                    .Map(remarks => new CertificateSummary
                    {
                        CertificateStatement = statement,
                        OptionalRemarks = remarks,
                        Comments = candidate.Comments,
                        ProvideCustomerMIDAssessment = candidate.ProvideCustomerMIDAssessment,
                        DisplayBeltSpeedWarning = candidate.DisplayBeltSpeedWarning
                    }));

        /// <summary>
        /// Both stages tested need the Both statement; only As Found (or only As Left) tested needs
        /// one of that stage's statements; with no test there is none to choose (None).
        /// </summary>
        public static Result<Unit, IValidationState> Validate(CertificateSummaryCandidate candidate)
        {
            if (candidate == null) throw new ArgumentNullException(nameof(candidate));

            var allowed = candidate.AsFoundTestExists && candidate.AsLeftTestExists
                ? new[] { CertificateStatement.Both }
                : candidate.AsFoundTestExists
                    ? CertificateStatement.AsFoundStatements.ToArray()
                    : candidate.AsLeftTestExists
                        ? CertificateStatement.AsLeftStatements.ToArray()
                        : new[] { CertificateStatement.None };

            return allowed.Any(s => s.Name == StatementOf(candidate))
                ? ValidationStateBuilder.Pure()
                : ValidationStateBuilder.Pure().AppendError(ValidationError.Error(nameof(CertificateStatement),
                    "The certificate statement does not fit the stages tested",
                    CertificateSummaryErrors.IncorrectCertificateStatementErrorCode));
        }

        private static string StatementOf(CertificateSummaryCandidate candidate) =>
            string.IsNullOrEmpty(candidate.CertificateStatement) ? CertificateStatement.None.Name : candidate.CertificateStatement;
    }
}
