/*
 * A sealed MediatR request carrying one Stage string, whose handler replies with either Unit on
 * success or an IValidationState on failure.
 */
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using CSharpFunctionalExtensions;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Commands.PrepareSensitivityAdjusting
{
    public sealed record PrepareSensitivityAdjustingCommand( string Stage ) : IRequest<Result<Unit, IValidationState>>
    {
    }
}
