/*
 * Handles the request that sets the belt direction on the stored certificate. The handler loads
 * the certificate from the repository, applies the direction, and writes the certificate back.
 * Each step runs only if the one before it succeeded. The first validation failure becomes the
 * command's result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Exceptions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetDeviceBeltDirection;

public record SetDeviceBeltDirectionCommand(
    string BeltDirection) 
    : IRequest<Result<Unit, IValidationState>>;

/// <summary>
/// Written as a record, but it holds only the repository, so its generated equality and printing
/// have little to work on.
/// </summary>
public record SetDeviceBeltDirectionCommandHandler : 
    IRequestHandler<SetDeviceBeltDirectionCommand, Result<Unit, IValidationState>>
{
    private readonly ICertificateRepository _certificateRepository;

    public SetDeviceBeltDirectionCommandHandler(ICertificateRepository certificateRepository)
    {
        // A null repository fails at construction, so Handle can use the field without checking
        // it.
        _certificateRepository = certificateRepository ?? throw new ArgumentNullException(nameof(certificateRepository));
    }

    public Task<Result<Unit, IValidationState>> Handle(
        SetDeviceBeltDirectionCommand request,
        CancellationToken cancellationToken)
    {
        if (request == null)
            throw new ArgumentNullException(nameof(request));

        
        // Order matters: the certificate is saved only after SetBeltDirection succeeds, so a
        // rejected direction never reaches the repository. Each Check keeps the loaded certificate
        // rather than the step's value, and AsUnit drops it at the end.
        return _certificateRepository.GetAsync(cancellationToken)
        .Check(cert => cert.SetBeltDirection(request.BeltDirection))
        .Check(cert =>
            _certificateRepository.AddOrUpdateAsync
            (
                cert, 
                cancellationToken
                )
        )
        .AsUnit();
    }

    /// <summary>
    /// Returning false adds no members to the record's generated ToString, so the repository field
    /// is never printed.
    /// </summary>
    protected virtual bool PrintMembers(System.Text.StringBuilder builder)
    {
        return false;
    }
}
