/*
 * A parameterless MediatR request; its handler answers with an empty success (Unit) or an
 * IValidationState describing why it failed.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Commands.SetTemperatureExceedAvailableRange;

public record SetTemperatureExceedAvailableRangeCommand() : IRequest<Result<Unit, IValidationState>>;
