/*
 * Parameterless MediatR query whose result is either a TolerancesToApplyDto on success or an
 * IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTolerancesToApply;

/// <summary>
/// It has no fields, so all instances compare equal.
/// </summary>
public record GetTolerancesToApplyQuery : IRequest<Result<TolerancesToApplyDto, IValidationState>>;
