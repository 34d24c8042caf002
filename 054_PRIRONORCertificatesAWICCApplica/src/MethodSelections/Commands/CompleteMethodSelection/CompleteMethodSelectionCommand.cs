/*
 * Defines the MediatR request that carries one method selection DTO to complete, answered with
 * either Unit or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.CompleteMethodSelection;

public sealed record CompleteMethodSelectionCommand(MethodSelectionDto MethodSelection) : IRequest<Result<Unit, IValidationState>>;
