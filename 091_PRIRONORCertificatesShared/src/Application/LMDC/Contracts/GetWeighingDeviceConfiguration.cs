using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Models;

namespace PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;

/// <summary>
/// Asks the module for the configuration of the weighing device under test; the module's own
/// handler answers it.
/// </summary>
public sealed record GetWeighingDeviceConfiguration : IRequest<Result<WeighingDeviceConfiguration, IValidationState>>;

public static class WeighingDeviceConfigurationCourierExtensions
{
    /// <summary>
    /// Sends <see cref="GetWeighingDeviceConfiguration"/>.
    /// </summary>
    public static Task<Result<WeighingDeviceConfiguration, IValidationState>> GetDeviceConfiguration(
        this IRequestCourier courier, CancellationToken cancellationToken = default) =>
        courier.Send(new GetWeighingDeviceConfiguration(), cancellationToken);
}
