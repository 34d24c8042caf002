/*
 * Defines a MediatR request that pairs a static test progress state with the Guid of an
 * indication.
 */
using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using MediatR;

using System;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetNextIndicationRange
{
    /// <summary>
    /// The result holds Unit when it succeeds, or an IValidationState when it fails.
    /// </summary>
    public record SetNextSEOIIndicationRangeCommand(StaticTestProgressStateDto State, Guid IndicationId)
        : IRequest<Result<Unit, IValidationState>>;
}
