/*
 * Defines a MediatR request that carries a test order together with its static test progress state
 * to whichever handler processes it.
 */
using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;

using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetLMDCData
{
    /// <summary>
    /// Its handler answers with Unit on success, which means no value, or an IValidationState on
    /// failure.
    /// </summary>
    public record SetSEOILMDCCommand(TestOrderDto TestOrder, StaticTestProgressStateDto State)
        : IRequest<Result<Unit, IValidationState>>;
}
