/*
 * Checks that a certificate identifier has four dash-separated parts. The first part must equal
 * the technician name, ignoring case. The second must be three characters that parse as an int.
 * The third must be six characters that parse exactly as an invariant-culture MMddyy date. The
 * fourth must equal "BurCalCert", ignoring case. The not-empty check on the whole identifier and
 * the segment checks each add their errors to one validation result.
 */
using System;
using System.Globalization;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using MediatR;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Specifications;

public class CertificateIdSpecification : ISpecification<CertificateIdCandidate>
{
    private const int RequiredFirstSegmentLength = 3;
    private const int RequiredSecondSegmentLength = 6;
    /// <summary>
    /// Month, day and two-digit year; this is six characters, the same as
    /// RequiredSecondSegmentLength.
    /// </summary>
    private const string RequiredDateFormat = "MMddyy";
    private const char Separator = '-';

    /// <inheritdoc />
    public Result<Unit, IValidationState> IsSatisfiedBy(CertificateIdCandidate candidate)
    {
        // A null candidate is a calling error and is thrown, not reported as a validation failure.
        if (candidate == null) throw new ArgumentNullException(nameof(candidate));

        string certificateId = candidate.CertificateId;
        string technician = candidate.TechnicianName;
        // A null identifier becomes zero segments, so it fails the four-part count; its
        // null-or-empty error is reported separately by the first AppendErrors.
        string[] segments = certificateId?.Split(Separator) ?? Array.Empty<string>();

        return ValidationStateBuilder.Pure()
            .AppendErrors(certificateId.AutoRequireArgument().NotNullOrEmpty().Errors)
            .AppendErrors(
                segments.RequireArgument("certificateId", false)
                    .MustHaveExactlyElements<string[], string>(4)
                    .Must(
                        tokens => string.Equals(tokens[0], technician, StringComparison.OrdinalIgnoreCase),
                        CertificateErrors.GetIncorrectTechnicianIdErrorMessage(certificateId))
                    .Must(
                        tokens => tokens[1].Length == RequiredFirstSegmentLength && int.TryParse(tokens[1], out _),
                        CertificateErrors.GetIncorrectCounterValueErrorMessage(certificateId))
                    .Must(
                        tokens => tokens[2].Length == RequiredSecondSegmentLength &&
                                  DateTime.TryParseExact(
                                      tokens[2],
                                      RequiredDateFormat,
                                      CultureInfo.InvariantCulture,
                                      DateTimeStyles.None,
                                      out _),
                        CertificateErrors.GetIncorrectDateValue(certificateId))
                    .Must(
                        tokens => tokens[3].Equals("BurCalCert", StringComparison.OrdinalIgnoreCase),
                        CertificateErrors.GetIncorrectCertificateCode(certificateId))
                    .Errors);
    }
}
