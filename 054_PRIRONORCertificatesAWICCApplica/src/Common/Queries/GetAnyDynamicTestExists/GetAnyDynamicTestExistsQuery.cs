/*
 * MediatR request asking whether any dynamic test exists for the given stage name, returning a
 * bool or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Queries.GetAnyDynamicTestExists;
public record GetAnyDynamicTestExistsQuery(string Stage) : 
  IRequest<Result<bool, IValidationState>>;
