/*
 * Resumes an existing certificate by re-attaching its temporary storage, its audit and each domain
 * repository in a fixed sequence, and reports the first failing step as a validation state. The
 * constructor only stores the injected services. Handle chains them through result-based steps.
 * The two storage registrations receive the certificate's id and code, and the storage also gets
 * its path; each repository registration after them receives only the cancellation token. After
 * the core repositories are registered, the certificate is read back, and the coulometer board
 * repositories are registered only in the coulometry analyzer mode. Success yields Unit; a failed
 * check ends the chain and its validation state is returned.
 */
namespace PRIRONOR.Certificates.TCC.Application.Certificate.Commands
{
    using MediatR;

    using System.Threading.Tasks;
    using System.Threading;

    using NorreRo.Common.Domain.Titrators.Extensions;

    using CSharpFunctionalExtensions;

    using PRIRONOR.Certificates.TCC.Application.Certificate.Services;
    using PRIRONOR.Certificates.TCC.Application.TemporaryStorage;

    using PRIRONOR.Certificates.TCC.Domain.Certificate.Repositories;
    using PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Repositories;
    using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;
    using PRIRONOR.Certificates.TCC.Domain.Equipment.Respositories;
    using PRIRONOR.Certificates.TCC.Domain.TestProgress.Repositories;
    using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Repositories;
    using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Repositories;
    using PRIRONOR.Certificates.TCC.Domain.CoulometerBoard.Repositories;
    using PRIRONOR.Certificates.TCC.Domain.ComponentCalibrationDetails.Repositories;
    using PRIRONOR.Certificates.TCC.Domain.Certificate.ValueObjects;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

    /// <summary>
    /// Handler class for resume existing certificate command.
    /// </summary>
    public class ResumeCertificateCommandHandler : IRequestHandler<ResumeCertificateCommand, Result<Unit, IValidationState>>
    {
        /// <summary>
        /// Temporary storage.
        /// </summary>
        private readonly ITemporaryStorageService _temporaryStorageService;

        /// <summary>
        /// Tcc certificate repository.
        /// </summary>
        private readonly ICertificateRepository _certificateRepository;

        /// <summary>
        /// Devices application repository.
        /// </summary>
        private readonly ISystemDevicesRepository _devicesRepository;

        /// <summary>
        /// System repository.
        /// </summary>
        private readonly ISystemRepository _systemRepository;

        /// <summary>
        /// Equipment application repository.
        /// </summary>
        private readonly IEquipmentRepository _equipmentRepository;

        /// <summary>
        /// Test progress repository.
        /// </summary>
        private readonly ITestProgressRepository _testProgressRepository;

        /// <summary>
        /// Burette calibration repository.
        /// </summary>
        private readonly IBuretteDriveCalibrationRepository _buretteDriveCalibrationRepository;

        /// <summary>
        /// DSens calibration repository.
        /// </summary>
        private readonly IDSensCalibrationRepository _dSensCalibrationRepository;

        /// <summary>
        /// Audit Storage service.
        /// </summary>
        private readonly ICertificateAuditStorageService _certificateAuditStorageService;

        /// <summary>
        /// Coulometry board calibration repository.
        /// </summary>
        private readonly ICoulometerBoardCalibrationRepository _coulometerBoardCalibrationRepository;

        /// <summary>
        /// Coulometry board repository.
        /// </summary>
        private readonly ICoulometerBoardRepository _coulometerBoardRepository;

        /// <summary>
        /// ComponentCalibrationDetails repository.
        /// </summary>
        private readonly IComponentCalibrationDetailsRepository _componentCalibrationDetails;

        /// <inheritdoc />
        public ResumeCertificateCommandHandler(
            ITemporaryStorageService temporaryStorageService,
            ICertificateRepository certificateRepository,
            ISystemDevicesRepository devicesRepository,
            ISystemRepository systemRepository,
            IEquipmentRepository equipmentRepository,
            ITestProgressRepository testProgressRepository,
            IBuretteDriveCalibrationRepository buretteDriveCalibrationRepository,
            IDSensCalibrationRepository dSensCalibrationRepository,
            ICertificateAuditStorageService certificateAuditStorageService,
            ICoulometerBoardCalibrationRepository coulometerBoardCalibrationRepository,
            ICoulometerBoardRepository coulometerBoardRepository,
            IComponentCalibrationDetailsRepository componentCalibrationDetails)
        {
            // Each dependency is passed through ThrowIfNull with its parameter name, and the
            // returned value is stored. All twelve stored services are used by Handle.
            _temporaryStorageService = temporaryStorageService.ThrowIfNull(nameof(temporaryStorageService));
            _certificateRepository = certificateRepository.ThrowIfNull(nameof(certificateRepository));
            _devicesRepository = devicesRepository.ThrowIfNull(nameof(devicesRepository));
            _systemRepository = systemRepository.ThrowIfNull(nameof(systemRepository));
            _equipmentRepository = equipmentRepository.ThrowIfNull(nameof(equipmentRepository));
            _testProgressRepository = testProgressRepository.ThrowIfNull(nameof(testProgressRepository));
            _buretteDriveCalibrationRepository = buretteDriveCalibrationRepository.ThrowIfNull(nameof(buretteDriveCalibrationRepository));
            _dSensCalibrationRepository = dSensCalibrationRepository.ThrowIfNull(nameof(dSensCalibrationRepository));
            _certificateAuditStorageService = certificateAuditStorageService.ThrowIfNull(nameof(certificateAuditStorageService));
            // The two coulometer repositories stored here are used by Handle only when the resumed
            // certificate is in CoulometryModeAnalyzer mode.
            _coulometerBoardCalibrationRepository = coulometerBoardCalibrationRepository.ThrowIfNull(nameof(coulometerBoardCalibrationRepository));
            _coulometerBoardRepository = coulometerBoardRepository.ThrowIfNull(nameof(coulometerBoardRepository));
            // The component calibration details repository is registered in every certificate
            // mode, as the last step after the mode-dependent coulometer steps.
            _componentCalibrationDetails = componentCalibrationDetails.ThrowIfNull(nameof(componentCalibrationDetails));
        }

        /// <inheritdoc />
        public async Task<Result<Unit, IValidationState>> Handle(
            ResumeCertificateCommand request,
            CancellationToken cancellationToken)
        {
            // The request is checked before the chain starts because the first two steps read its
            // CertificateId, CertificateCode and CertificatePath.
            request.ThrowIfNull(nameof(request));
            // Tap steps run their registration and pass the current result on unchanged; a failing
            // Check step turns the chain into its failure, and the remaining steps are skipped.
            // The storage and audit steps, which receive the certificate identifiers, run before
            // the repository steps, which receive only the token. The certificate repository is
            // registered before GetAsync reads the certificate. For a CoulometryModeAnalyzer
            // certificate, board calibration and board registrations follow the burette drives; in
            // any other mode, CheckIf passes the certificate through.
            return await ValidationStateBuilder.Pure()
                .Tap(_ => _temporaryStorageService.RegisterExistingStorage(request.CertificateId, request.CertificateCode, request.CertificatePath, cancellationToken))
                .Tap(_ => _certificateAuditStorageService.RegisterExistingAudit(request.CertificateId, request.CertificateCode, cancellationToken))
                .Check(_ => _certificateRepository.RegisterExisting(cancellationToken))
                .Check(_ => _devicesRepository.RegisterExisting(cancellationToken))
                .Check(_ => _systemRepository.RegisterExisting(cancellationToken))
                .Check(_ => _equipmentRepository.RegisterExisting(cancellationToken))
                .Check(_ => _testProgressRepository.RegisterExisting(cancellationToken))
                .Check(_ => _dSensCalibrationRepository.RegisterExisting(cancellationToken))
                // A coulometric certificate's system may hold burette drives too: their finished
                // calibrations come back in either mode, as the dSens ones do.
                .Check(_ => _buretteDriveCalibrationRepository.RegisterExisting(cancellationToken))
                .Check(a => _certificateRepository
                        .GetAsync(cancellationToken)
                        .CheckIf(
                            cert => cert.CertificateMode == TitratorCertificateMode.CoulometryModeAnalyzer,
                            p => ValidationStateBuilder.Pure()
                                .Check(_ => _coulometerBoardCalibrationRepository.RegisterExisting(cancellationToken))
                                .Check(_ => _coulometerBoardRepository.RegisterExisting(cancellationToken))))
                .Check(_ => _componentCalibrationDetails.RegisterExisting(cancellationToken))
                .ConfigureAwait(false);
        }
    }
}
