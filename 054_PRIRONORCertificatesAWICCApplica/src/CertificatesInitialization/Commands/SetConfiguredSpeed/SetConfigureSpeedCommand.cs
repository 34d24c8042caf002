/*
 * Defines a MediatR request that sets a flag for configured speed not given in speed units,
 * answered by a unit-or-validation result.
 */
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetConfiguredSpeed;

public record SetConfigureSpeedCommand(
    bool ConfiguredSpeedNotInSpeedUnits) 
    : IRequest<Result<Unit, IValidationState>>;
