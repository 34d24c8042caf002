/*
 * A MediatR request that carries no data and is answered by a Result holding either Unit or an
 * IValidationState.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SuspendCertificate;

public sealed record SuspendCertificateCommand : IRequest<Result<Unit, IValidationState>>
{
	public SuspendCertificateCommand()
	{
	}
}
