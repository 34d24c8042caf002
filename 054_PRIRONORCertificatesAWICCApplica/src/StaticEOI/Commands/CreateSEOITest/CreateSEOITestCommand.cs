/*
 * Immutable MediatR request that carries only a progress-state DTO and is answered with a Result
 * of Unit or IValidationState.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Unit = MediatR.Unit;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.CreateSEOITest
{
    /// <summary>
    /// Being a record, two commands are equal when their State values compare equal.
    /// </summary>
    public record CreateSEOITestCommand(StaticTestProgressStateDto State) : IRequest<Result<Unit, IValidationState>>;
}
