/*
 * MediatR request naming a reading by TestReadingId; its result is a nullable RangedNumeric or an
 * IValidationState error.
 */
using CSharpFunctionalExtensions;

using MediatR;

using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;


namespace PRIRONOR.Certificates.Shared.Application.Common.Queries;

public record GetReadingQuery : IRequest<Result<RangedNumeric?, IValidationState>>
{
    public TestReadingId ReadingId { get; init; }
}
