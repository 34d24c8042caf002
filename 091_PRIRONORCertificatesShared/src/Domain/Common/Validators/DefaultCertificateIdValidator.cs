/*
 * Checks that a certificate identifier has four hyphen-separated parts: the user name from
 * GetDsmUserName, a three-digit counter, an MMddyy date and a code of at least two characters. The
 * user name is fetched on each call and the string is split once. Every failed rule adds its error
 * to one validation state, which is returned as an already completed task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Repositories;

namespace PRIRONOR.Certificates.Shared.Domain.Common.Validators;

public class DefaultCertificateIdValidator : ICertificateIdValidator
{
    private readonly IDsmUtilitiesWrapper _dsmUtilitiesWrapper;

    /// <summary>
    /// Serves as both the split limit and the required part count: with a limit of 4, hyphens after
    /// the third stay inside the last part, so the code part may contain hyphens.
    /// </summary>
    private const int argsNumber = 4;

    public DefaultCertificateIdValidator(IDsmUtilitiesWrapper dsmUtilitiesWrapper)
    {
        _dsmUtilitiesWrapper = dsmUtilitiesWrapper ?? throw new ArgumentNullException(nameof(dsmUtilitiesWrapper));
    }

    public Task<Result<Unit, IValidationState>> Validate(string certificateId, CancellationToken cancellationToken)
    {
        var technician = _dsmUtilitiesWrapper.GetDsmUserName();
        // A null id yields an empty array, so the count rule reports an error instead of Split
        // throwing.
        var tokens = certificateId?.Split(new[] { '-' }, argsNumber) ?? Array.Empty<string>();

        return Task.FromResult(
            ValidationStateBuilder.Pure()
                .AppendErrors(certificateId.AutoRequireArgument().NotNull().Errors)
                .AppendErrors(tokens.RequireArgument(nameof(certificateId), false)
                    .MustHaveExactlyElements<string[], string>(argsNumber)
                    .Must(tokens => string.Equals(tokens[0], technician, StringComparison.OrdinalIgnoreCase), $"Incorrect technician id Certificate Id: {certificateId}")
                    .Must(tokens => (tokens[1].Length == 3) && int.TryParse(tokens[1], out _), $"Incorrect counter value Certificate Id: {certificateId}")
                    .Must(tokens => (tokens[2].Length == 6) && DateTime.TryParseExact(tokens[2], "MMddyy", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out _), $"Incorrect date value Certificate Id: {certificateId}")
                    .Must(tokens => tokens[3].Length >= 2, $"Incorrect certificate code value Certificate Id: {certificateId}")
                    .Errors
                )
        );
    }
}
