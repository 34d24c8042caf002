/*
 * Builds an immutable set of completed devices from a candidate by validating each candidate
 * device through CompletedDevice.Create and wrapping the combined outcome. The aggregate is
 * created only when that combined validation succeeds.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain.Devices.Aggregates;

using System.Collections.ObjectModel;
using System.Linq;
using Abstractions;
using Candidates;
using CSharpFunctionalExtensions;
using Entities;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using Shared.Types;

public sealed class CompletedDevicesAggregate : BurCalCertAggregateRoot<CertificateId>
{
    /// <summary>
    /// The private constructor leaves Create as the only way to obtain an instance.
    /// </summary>
    private CompletedDevicesAggregate()
    {
    }

    public required ReadOnlyCollection<CompletedDevice> Devices { get; init; }

    public static Result<CompletedDevicesAggregate, IValidationState> Create(CompletedDevicesCandidate candidate)
    {
        // Map builds the aggregate only when the combined per-device result is a success; a
        // failure passes the validation state through unchanged.
        return ValidationStateBuilder.Aggregate(candidate.Devices.Select(CompletedDevice.Create))
                                     .Map(devices => new CompletedDevicesAggregate { Devices = devices.ToReadOnlyCollection() });
    }

}
