/*
 * Declares a parameterless MediatR request whose Result holds either a TestMethodsDto on success
 * or an IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestMethods;

public record GetTestMethodsQuery : IRequest<Result<TestMethodsDto, IValidationState>>;
