/*
 * Validates a certificate id of the form technician-counter-date-code against the current DSM user
 * name. Every failed rule is collected into one validation state, which is returned as an already
 * completed task. The id is split on hyphens, and each of the four segments has its own rule.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate.Validators
{
    public class CertificateIdValidator : ICertificateIdValidator
    {
        private readonly IDsmUtilitiesWrapper _dsmUtilitiesWrapper;
        
        public CertificateIdValidator(IDsmUtilitiesWrapper dsmUtilitiesWrapper)
        {
            _dsmUtilitiesWrapper = dsmUtilitiesWrapper ?? throw new ArgumentNullException(nameof(dsmUtilitiesWrapper));
        }

        public Task<Result<Unit, IValidationState>> Validate(string certificateId, CancellationToken cancellationToken)
        {
            var technician = _dsmUtilitiesWrapper.GetDsmUserName();
            // A null id gives an empty token array, so the split cannot throw. The null itself is
            // reported by the NotNull rule below.
            var tokens = certificateId?.Split('-') ?? Array.Empty<string>();
            // The technician and code segments compare case-insensitively. The counter must be
            // exactly three characters that parse as an int, and the date must be six characters
            // parsing as MMddyy. Example: with user "abc", "ABC-12-…-TCC" fails the counter rule
            // because "12" has only two characters.
            return Task.FromResult(ValidationStateBuilder.Pure().
                AppendErrors(certificateId.AutoRequireArgument(argName: "certificateId").NotNull().Errors).
                AppendErrors(tokens.RequireArgument(argName: "certificateId").MustHaveExactlyElements<string[], string>(4)
                    .Must(tokens => string.Equals(tokens[0], technician, StringComparison.OrdinalIgnoreCase),
                        $"Incorrect technician id Certificate Id: {certificateId}")
                    .Must(tokens => tokens[1].Length == 3 && int.TryParse(tokens[1], out _),
                        $"Incorrect counter value Certificate Id: {certificateId}")
                    .Must(tokens => tokens[2].Length == 6 &&
                                    DateTime.TryParseExact(tokens[2], "MMddyy", CultureInfo.InvariantCulture,
                                        DateTimeStyles.None, out _),
                        $"Incorrect date value Certificate Id: {certificateId}")
                    .Must(tokens => tokens[3].Equals("TCC", StringComparison.OrdinalIgnoreCase),
                        $"Incorrect certificate code value Certificate Id: {certificateId}").Errors));
        }
    }
}
