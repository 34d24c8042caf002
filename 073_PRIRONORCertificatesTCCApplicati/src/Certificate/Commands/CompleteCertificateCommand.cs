namespace PRIRONOR.Certificates.TCC.Application.Certificate.Commands;

using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

/// <summary>
/// Complete Certificate Command
/// </summary>
public record CompleteCertificateCommand : IRequest<Result<Unit, IValidationState>>
{
}
