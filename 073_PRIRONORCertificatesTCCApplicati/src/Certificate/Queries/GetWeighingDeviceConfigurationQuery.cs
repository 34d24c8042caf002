/*
 * Parameterless MediatR query answered with a WeighingDeviceConfiguration on success or a
 * validation state on failure.
 */
#region

using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Models;

#endregion

namespace PRIRONOR.Certificates.TCC.Application.Certificate.Queries
{
    public record GetWeighingDeviceConfigurationQuery : IRequest<Result<WeighingDeviceConfiguration, IValidationState>>;
}
