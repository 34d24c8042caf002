/*
 * Parameterless MediatR query whose result is either a TestPlanMatrixDto on success or an
 * IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetTestPlanMatrix;

public record GetTestPlanMatrixQuery : IRequest<Result<TestPlanMatrixDto, IValidationState>>;
