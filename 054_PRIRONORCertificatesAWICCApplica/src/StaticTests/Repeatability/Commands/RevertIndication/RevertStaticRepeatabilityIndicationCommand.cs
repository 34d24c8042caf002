/*
 * MediatR request to revert one indication, picked by its Guid, within a numbered range of a
 * static repeatability test, given the current test state.
 */
using System;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.RevertIndication
{
    /// <summary>
    /// Returns Unit on success and IValidationState on failure.
    /// </summary>
    public record RevertStaticRepeatabilityIndicationCommand(StaticTestProgressStateDto State, int RangeNo, Guid IndicationId) :
      IRequest<Result<Unit, IValidationState>>;
}
