/*
 * A MediatR request carrying additional services, whose handler answers with a Result holding
 * either a services DTO or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetAdditionalServices;

/// <summary>
/// On success the caller gets back the same DTO type it sent.
/// </summary>
public record SetAdditionalServicesCommand(
            AdditionalServicesDto Services
    ) : IRequest<Result<AdditionalServicesDto, IValidationState>>;
