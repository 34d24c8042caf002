/*
 * Answers the stage query by handing straight off to the read-model repository's GetCurrentStage
 * with the caller's cancellation token and returning its Result as it comes, adding no checks or
 * mapping of its own.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetCertificateStage;

public record GetCertificateStageQueryHandler : IRequestHandler<GetCertificateStageQuery, Result<string, IValidationState>>
{
    private readonly ICertificateReadModelRepository _readModelCertificateRepository;

    public GetCertificateStageQueryHandler(ICertificateReadModelRepository readModelCertificateRepository)
    {
        // Fails at construction when no repository is given, so Handle never calls through null.
        _readModelCertificateRepository = readModelCertificateRepository ?? throw new ArgumentNullException(nameof(readModelCertificateRepository));
    }

    /// <summary>
    /// The request carries no data and is not read; ConfigureAwait(false) lets the await resume
    /// without the caller's synchronization context.
    /// </summary>
    public async Task<Result<string, IValidationState>> Handle(GetCertificateStageQuery request, CancellationToken cancellationToken) => await _readModelCertificateRepository.GetCurrentStage(cancellationToken).ConfigureAwait(false);
}
