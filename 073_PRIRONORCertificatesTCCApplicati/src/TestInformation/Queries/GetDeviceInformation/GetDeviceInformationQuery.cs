/*
 * Defines a MediatR request, carrying no parameters, for reading device information.
 */
using CSharpFunctionalExtensions;

using MediatR;


using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.TCC.Application.TestInformation.Queries.GetDeviceInformation;

/// <summary>
/// Succeeds with burette drive and DSense lists, or fails with an IValidationState.
/// </summary>
public record GetDeviceInformationQuery : IRequest<Result<DeviceInfoResponses, IValidationState>>;
