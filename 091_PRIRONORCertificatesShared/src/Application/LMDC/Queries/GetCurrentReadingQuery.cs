/*
 * Parameterless request for the current reading, whose Result can hold a validation state instead
 * of an indication.
 */
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.Shared.Application.LMDC.Queries;

public record GetCurrentReadingQuery : IRequest<Result<DirectConnectionResultDto<IndicationValueDto>, IValidationState>>;
