/*
 * MediatR request to restart one numbered range of a static repeatability test, carrying the
 * current test state and a reason for the audit trail.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.Restart
{
    /// <summary>
    /// Success carries only Unit; failure carries an IValidationState.
    /// </summary>
    public record RestartStaticRepeatabilityTestCommand(StaticTestProgressStateDto TestState, int RangeNo, string AuditReason) :
      IRequest<Result<Unit, IValidationState>>;
}
