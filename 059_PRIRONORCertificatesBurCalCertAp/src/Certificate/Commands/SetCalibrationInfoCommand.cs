/*
 * Fills in a certificate's calibration info for its series burette and for the reference burette,
 * then copies the result into temporary storage. The test equipment is loaded first, then the
 * certificate. The certificate's SetCalibrationInfo validates the candidate, and the storage is
 * updated only when every step succeeds. Any failed step stops the chain and comes back as the
 * handler's IValidationState.
 */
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
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Repositories;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

/// <summary>
/// The command has no members, so the handler takes all of its data from the repositories.
/// </summary>
public sealed record SetCalibrationInfoCommand : IRequest<Result<Unit, IValidationState>>
{ }

public sealed class SetCalibrationInfoCommandHandler : IRequestHandler<SetCalibrationInfoCommand, Result<Unit, IValidationState>>
{
    private readonly ICertificateRepository _certificateRepository;
    private readonly ITestEquipmentRepository _testEquipment;
    /// <summary>
    /// Receives the certificate's CalibrationInfo once that info has been accepted.
    /// </summary>
    private readonly ITemporaryStorageUpdateService _temporaryStorage;

    public SetCalibrationInfoCommandHandler(ICertificateRepository certificateRepository,
                                            ITestEquipmentRepository testEquipment,
                                            ITemporaryStorageUpdateService temporaryStorage)
    {
        _certificateRepository = certificateRepository.ThrowIfNull(nameof(certificateRepository));
        _testEquipment = testEquipment.ThrowIfNull(nameof(testEquipment));
        _temporaryStorage = temporaryStorage.ThrowIfNull(nameof(temporaryStorage));
    }

    /// <summary>
    /// The request is never read or null-checked, because the command carries no data.
    /// </summary>
    public async Task<Result<Unit, IValidationState>> Handle(SetCalibrationInfoCommand request, CancellationToken cancellationToken)
    {
        // The serial numbers are those of the certificate's burette and of the reference burette
        // among its test equipment (its equipment number, as the burette calibration sends it).
        var equipment = await _testEquipment.GetAsync(cancellationToken).ConfigureAwait(false);
        // Check keeps the certificate when SetCalibrationInfo succeeds and turns the chain into a
        // failure otherwise. Bind passes on a failed equipment result without calling
        // SetCalibrationInfo. A missing reference burette gives a null serial number, and
        // SetCalibrationInfo decides whether to accept it. Each DateTimeOffset.Now reads the clock
        // separately, so the four dates can differ by a few ticks. AsUnit drops the certificate so
        // that only success or the validation state is returned.
        return await ValidationStateBuilder.AsUnit(_certificateRepository.GetAsync(cancellationToken)
                                                             .Check(cert => equipment.Bind(eq => cert.SetCalibrationInfo(new CalibrationInfoCandidate
                                                             {
                                                                 ReferenceBurette = new BuretteCalibrationInfoCandidate
                                                                 {
                                                                     SerialNumber = eq.ReferenceBurette?.EquipmentNumber,
                                                                     AsFoundCertificationDate = DateTimeOffset.Now,
                                                                     AsLeftCertificationDate = DateTimeOffset.Now
                                                                 },
                                                                 SeriesBurette = new BuretteCalibrationInfoCandidate
                                                                 {
                                                                     SerialNumber = cert.Device.SerialNumber.Value,
                                                                     AsFoundCertificationDate = DateTimeOffset.Now,
                                                                     AsLeftCertificationDate = DateTimeOffset.Now
                                                                 }
                                                             })))
                                                             .Tap(cert => _temporaryStorage.UpdateStorage<DevicesCalibrationInfo>(cert.CalibrationInfo, cancellationToken)))
                                                             .ConfigureAwait(false);
    }
}
