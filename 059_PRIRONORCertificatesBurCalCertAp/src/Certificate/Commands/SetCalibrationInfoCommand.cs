namespace PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands;

using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using DDD.Core.Domain.Validation;
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions.TemporaryStorage;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

public sealed record SetCalibrationInfoCommand : IRequest<Result<Unit, IValidationState>>
{ }

/// <summary>
/// Records calibration details for the reference and series burettes on the current certificate,
/// then saves them to temporary storage.
/// </summary>
public sealed class SetCalibrationInfoCommandHandler : IRequestHandler<SetCalibrationInfoCommand, Result<Unit, IValidationState>>
{
    private readonly ICertificateRepository _certificateRepository;
    private readonly ITemporaryStorageUpdateService _temporaryStorage;

    public SetCalibrationInfoCommandHandler(ICertificateRepository certificateRepository,
                                            ITemporaryStorageUpdateService temporaryStorage)
    {
        _certificateRepository = certificateRepository.ThrowIfNull(nameof(certificateRepository));
        _temporaryStorage = temporaryStorage.ThrowIfNull(nameof(temporaryStorage));
    }

    public async Task<Result<Unit, IValidationState>> Handle(SetCalibrationInfoCommand request, CancellationToken cancellationToken)
    {
        // Check makes the result fail when the certificate rejects the candidate. Tap runs only on
        // success, so storage never receives details the certificate did not accept.
        return await ValidationStateBuilder.AsUnit(_certificateRepository.GetAsync(cancellationToken)
                                                             .Check(cert => cert.SetCalibrationInfo(new CalibrationInfoCandidate
                                                             {
                                                                 ReferenceBurette = new BuretteCalibrationInfoCandidate
                                                                 {
                                                                     SerialNumber = "Ref-Burette-SerialNumber-TODO",
                                                                     AsFoundCertificationDate = DateTimeOffset.Now,
                                                                     AsLeftCertificationDate = DateTimeOffset.Now
                                                                 },
                                                                 SeriesBurette = new BuretteCalibrationInfoCandidate
                                                                 {
                                                                     SerialNumber = "Series-Burette-SerialNumber-TODO",
                                                                     AsFoundCertificationDate = DateTimeOffset.Now,
                                                                     AsLeftCertificationDate = DateTimeOffset.Now
                                                                 }
                                                             }))
                                                             .Tap(cert => _temporaryStorage.UpdateStorage<DevicesCalibrationInfo>(cert.CalibrationInfo, cancellationToken)))
                                                             .ConfigureAwait(false);
    }
}
