/*
 * Defines a parameterless MediatR command whose result carries only Unit on success, or an
 * IValidationState.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Commands.AbandonPreventativeMaintenance;

public sealed record AbandonPreventativeMaintenanceCommand() : IRequest<Result<Unit, IValidationState>>;
