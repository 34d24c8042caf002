/*
 * A MediatR request record that wraps a single preventative maintenance DTO for whichever handler
 * processes it.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;


namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Commands.Complete;

/// <summary>
/// The Result holds Unit when it succeeds or an IValidationState when it fails.
/// </summary>
public record CompletePreventativeMaintenanceCommand(PreventativeMaintenanceDto Dto) : IRequest<Result<Unit, IValidationState>>;
