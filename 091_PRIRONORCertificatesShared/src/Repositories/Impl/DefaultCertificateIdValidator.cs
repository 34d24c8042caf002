/*
 * Checks a certificate id against four dash-separated parts: the current user name from the
 * wrapper (case-insensitive), a three-character integer counter, a six-character MMddyy date and a
 * code of at least two characters. Errors from every rule are gathered into one validation state,
 * which is returned as an already completed task.
 */
#region

using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

#endregion

namespace PRIRONOR.Certificates.Shared.Repositories.Impl;

public class DefaultCertificateIdValidator : ICertificateIdValidator
{
    private readonly IDsmUtilitiesWrapper _dsmUtilitiesWrapper;

    public DefaultCertificateIdValidator(IDsmUtilitiesWrapper dsmUtilitiesWrapper)
    {
        _dsmUtilitiesWrapper = dsmUtilitiesWrapper ?? throw new ArgumentNullException(nameof(dsmUtilitiesWrapper));
    }

    public Task<Result<Unit, IValidationState>> Validate(string certificateId, CancellationToken cancellationToken)
    {
        // Read on each call, so the id is checked against whoever is the user at that moment.
        string technician = _dsmUtilitiesWrapper.GetDsmUserName();

        // A null id gives an empty array, so the element-count rule reports it instead of Split
        // throwing.
        string[] tokens = certificateId?.Split('-') ?? Array.Empty<string>();

        // Example: for user "abc", "ABC-001-010224-XY" passes.
        var validationResult = ValidationStateBuilder.Pure()
            .AppendErrors(certificateId.AutoRequireArgument().NotNull().Errors)
            .AppendErrors(tokens.RequireArgument(nameof(certificateId)).MustHaveExactlyElements<string[], string>(4)
                .Must(tokens => string.Equals(tokens[0], technician, StringComparison.OrdinalIgnoreCase),
                    $"Incorrect technician id Certificate Id: {certificateId}")
                .Must(tokens => tokens[1].Length == 3 && int.TryParse(tokens[1], out _),
                    $"Incorrect counter value Certificate Id: {certificateId}")
                .Must(
                    tokens => tokens[2].Length == 6 && DateTime.TryParseExact(tokens[2], "MMddyy",
                        CultureInfo.InvariantCulture, DateTimeStyles.None, out _),
                    $"Incorrect date value Certificate Id: {certificateId}")
                .Must(tokens => tokens[3].Length >= 2,
                    $"Incorrect certificate code value Certificate Id: {certificateId}")
                .Errors);

        return Task.FromResult(validationResult);
    }
}
