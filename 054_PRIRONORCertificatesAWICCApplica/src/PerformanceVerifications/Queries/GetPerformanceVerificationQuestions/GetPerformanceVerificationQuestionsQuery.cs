/*
 * Defines a parameterless MediatR request whose handler answers with a PerformanceVerificationDto
 * on success or an IValidationState on failure.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.PerformanceVerifications.Queries.GetPerformanceVerificationQuestions;

public class GetPerformanceVerificationQuestionsQuery : IRequest<Result<PerformanceVerificationDto, IValidationState>>
{
}
