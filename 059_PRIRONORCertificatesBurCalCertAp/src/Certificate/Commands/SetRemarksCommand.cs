/*
 * Defines a MediatR request holding only a remarks string, answered by Unit on success or an
 * IValidationState on failure.
 */
using MediatR;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands
{
    public sealed record SetRemarksCommand(string Remarks) : IRequest<Result<Unit, IValidationState>>;
}
