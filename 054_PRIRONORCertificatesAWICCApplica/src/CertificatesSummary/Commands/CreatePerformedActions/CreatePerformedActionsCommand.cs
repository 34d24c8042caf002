/*
 * A request with no data that asks for the performed-action dates to be rebuilt; it answers with a
 * unit result or a validation state.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesSummary.Commands.CreatePerformedActions
{
    public sealed record CreatePerformedActionsCommand : IRequest<Result<Unit, IValidationState>>;


}
