/*
 * Checks a temporary certificate id made of four hyphen-separated parts against the current user
 * name from _dsmUtilitiesWrapper. Errors are gathered into the returned validation state instead
 * of being thrown, so one call can report several broken rules. The parts are technician, a
 * three-digit counter, an MMddyy date and a code of at least two characters.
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
using ValidationExtensions = PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent.ValidationExtensions;
using StringExtender = PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent.StringExtender;
using EnumerableExtender = PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent.EnumerableExtender;


namespace PRIRONOR.Certificates.EP.Domain.Validators.Impl
{
    public class TemporaryCertificateIdValidator : ICertificateIdValidator
    {
        private readonly IDsmUtilitiesWrapper _dsmUtilitiesWrapper;

        public TemporaryCertificateIdValidator(IDsmUtilitiesWrapper dsmUtilitiesWrapper)
        {
            _dsmUtilitiesWrapper = dsmUtilitiesWrapper ?? throw new ArgumentNullException(nameof(dsmUtilitiesWrapper));
        }

        public Task<Result<Unit, IValidationState>> Validate(string certificateId, CancellationToken cancellationToken)
        {
            // The technician part must equal this user name, ignoring case; a user name that
            // contains a hyphen splits into extra tokens and fails the count rule.
            var technician = _dsmUtilitiesWrapper.GetDsmUserName();
            // A null Id becomes an empty token array so the split-based rules produce errors
            // instead of throwing; the parts are checked only when there are four of them (the
            // count check has refused any other id).
            var split = certificateId?.Split('-') ?? Array.Empty<string>();
            // For user "tech1", the id "TECH1-007-<valid MMddyy>-AB" passes every rule, while
            // "tech1-7-<valid MMddyy>-AB" fails only the counter rule because "7" is one
            // character, not three.
            return Task.FromResult(ValidationStateBuilder.Pure()
                .AppendErrors(ValidationExtensions
                    .AutoRequireArgument(certificateId, nameof(certificateId))
                    .NotNull()
                    .Errors)
                .AppendErrors(ValidationExtensions
                    .RequireArgument(split, nameof(certificateId), false)
                    .MustHaveExactlyElements<string[], string>(4)
                    .Must(tokens => tokens.Length != 4 || string.Equals(tokens[0], technician, StringComparison.OrdinalIgnoreCase),
                        $"Incorrect technician id Certificate Id: {certificateId}")
                    .Must(tokens => tokens.Length != 4 || tokens[1].Length == 3 && int.TryParse(tokens[1], out _),
                        $"Incorrect counter value Certificate Id: {certificateId}")
                    .Must(tokens => tokens.Length != 4 || tokens[2].Length == 6 && DateTime.TryParseExact(
                                        tokens[2],
                                        "MMddyy", CultureInfo.InvariantCulture, DateTimeStyles.None,
                                        out _),
                        $"Incorrect date value Certificate Id: {certificateId}")
                    .Must(tokens => tokens.Length != 4 || tokens[3].Length >= 2,
                        $"Incorrect certificate code value Certificate Id: {certificateId}")
                    .Errors));
        }
    }
}
