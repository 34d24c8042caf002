/*
 * Adds guard steps to an async chain of Result<InitialCertificate, IValidationState>. Each guard
 * fails the chain with a collection-element-not-found validation error when the certificate's
 * device lacks the requested lane or conveyor. Ensure passes an already-failed result through
 * unchanged and runs the predicate only on success.
 */
using System.Linq;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Extensions;

internal static class CertificateResultExtensions
{
    public static async Task<Result<InitialCertificate, IValidationState>> EnsureDeviceHasLane(
        this Task<Result<InitialCertificate, IValidationState>> result, int laneNumber)
    {
        // Only the upper bound is checked. With NumberOfLanes 4, lane 4 passes and lane 5 fails,
        // and zero or negative numbers also pass. The error is built on an empty state, and .Error
        // extracts it.
        return await result.Ensure(certificate => certificate.Device.NumberOfLanes >= laneNumber,
            certificate => ValidationStateBuilder.Zero<Unit>()
                .AppendError(PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages.GeneralErrors.CollectionElementNotFound<int, int>(laneNumber, string.Empty,
                    nameof(InitialCertificate.Device.NumberOfLanes))).Error);
    }

    public static async Task<Result<InitialCertificate, IValidationState>> EnsureDeviceHasConveyor(
        this Task<Result<InitialCertificate, IValidationState>> result, int conveyorNumber)
    {
        // Matches on Conveyor.Number, not position. With conveyors numbered 1 and 3, number 3
        // passes and 2 fails, and an empty Conveyors collection fails every number.
        return await result.Ensure(certificate => certificate.Device.Conveyors.Any(x => x.Number == conveyorNumber),
            certificate => ValidationStateBuilder.Zero<Unit>()
                .AppendError(PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValidationMessages.GeneralErrors.CollectionElementNotFound<int, Conveyor>(conveyorNumber, string.Empty,
                    nameof(InitialCertificate.Device.Conveyors))).Error);
    }
}
