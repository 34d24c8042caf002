/*
 * Declares a parameterless MediatR request whose Result yields either a TestMethodsOptionsDto on
 * success or an IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestMethodsOptions;

public record GetTestMethodsOptionsQuery : IRequest<Result<TestMethodsOptionsDto, IValidationState>>;
