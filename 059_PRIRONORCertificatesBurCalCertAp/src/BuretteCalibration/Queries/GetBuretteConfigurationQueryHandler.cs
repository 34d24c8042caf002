/*
 * Builds the burette calibration configuration for the current calibration step. It reads the
 * certificate, the test equipment, the burette drive read model and the current calibration step,
 * each as a Result. It combines these results so that failures from several sources are merged
 * into one validation state. The combined values form a candidate, which the specification factory
 * must accept. Only then are the burette, drive and balance configs built, with the burette chosen
 * by the step's burette type.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.Certificate.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Common.Equipment.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ReadModels;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Repositories;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.BuretteCalibration.Repositories;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Queries
{
    /// <summary>
    ///   Handler for a get Burette Configuration query.
    /// </summary>
    public sealed class GetBuretteConfigurationQueryHandler : IRequestHandler<GetBuretteConfigurationQuery, Result<BuretteCalibrationLarsConfig, IValidationState>>
    {
        private readonly ICertificateRepository _certificateRepository;
        private readonly ITestEquipmentRepository _testEquipment;
        private readonly IDevicesQueryRepository _devicesRepository;
        private readonly IBuretteCalibrationRepository _buretteCalibrationRepository;
        /// <summary>
        /// Decides whether the assembled candidate is acceptable. A rejection fails the query
        /// before any config is built.
        /// </summary>
        private readonly ISpecificationFactory _specificationFactory;

        /// <summary>
        ///   Initializes a new instance of the <see cref="GetBuretteConfigurationQueryHandler" /> class.
        /// </summary>
        /// <param name="certificateRepository">Certificate repository instance. May not be <c>null</c>.</param>
        /// <param name="testEquipment">Test equipment repository instance. May not be <c>null</c>.</param>
        /// <param name="devicesRepository">Devices repository instance. May not be <c>null</c>.</param>
        /// <param name="buretteCalibrationRepository">Burette calibration repository instance. May not be <c>null</c>.</param>
        /// <param name="specificationFactory">Specification factory instance. May not be <c>null</c>.</param>
        public GetBuretteConfigurationQueryHandler(ICertificateRepository certificateRepository, ITestEquipmentRepository testEquipment, IDevicesQueryRepository devicesRepository, IBuretteCalibrationRepository buretteCalibrationRepository, ISpecificationFactory specificationFactory)
        {
            _certificateRepository = certificateRepository.ThrowIfNull(nameof(certificateRepository));
            _testEquipment = testEquipment.ThrowIfNull(nameof(testEquipment));
            _devicesRepository = devicesRepository.ThrowIfNull(nameof(devicesRepository));
            _buretteCalibrationRepository = buretteCalibrationRepository.ThrowIfNull(nameof(buretteCalibrationRepository));
            _specificationFactory = specificationFactory.ThrowIfNull(nameof(specificationFactory));
        }

        /// <inheritdoc />
        public async Task<Result<BuretteCalibrationLarsConfig, IValidationState>> Handle(GetBuretteConfigurationQuery request, CancellationToken cancellationToken)
        {
            // The reads are awaited one after another, and all four happen even when an earlier
            // one has already failed, because failures are merged only afterwards.
            var certificateResult = await _certificateRepository.GetAsync(cancellationToken).ConfigureAwait(false);
            var equipmentResult = await _testEquipment.GetAsync(cancellationToken).ConfigureAwait(false);

            // ValidationStateBuilder.Flatten is the function each Combine uses to merge the error
            // states of failed inputs into one.
            var deviceConfigResult = certificateResult.Combine(equipmentResult, ValidationStateBuilder.Flatten);

            var drive = await _devicesRepository.GetBuretteDriveReadModel(cancellationToken).ConfigureAwait(false);
            var drivePos = deviceConfigResult.Combine(drive, ValidationStateBuilder.Flatten);

            // The step supplies the burette type, the number of replicates and the weight point
            // used below.
            var calibrationStep = await _buretteCalibrationRepository.GetCurrentCalibrationStep(cancellationToken).ConfigureAwait(false);

            // Each Combine widens the success tuple, so Map receives cert, equipment, drive and
            // step in that order. Check runs the specification, and a failure skips Bind.
            // CreateBuretteConfig can still fail for an unknown burette type. The step's WeightAt
            // is cast to int for the final config.
            return drivePos
                .Combine(calibrationStep, ValidationStateBuilder.Flatten)
                .Map((cert, equipment, buretteDrive, currentCalibrationStep) => new BuretteCalibrationConfigCandidate(cert.Device, buretteDrive, equipment.Balance, equipment.ReferenceBurette, currentCalibrationStep))
                .Check(candidate => _specificationFactory.IsSatisfiedBy(candidate))
                .Bind(candidate =>
                    CreateBuretteConfig(candidate.Burette, candidate.ReferenceBurette, candidate.CalibrationStep)
                        .Map(buretteConfig => new BuretteCalibrationLarsConfig("SANTiBurCeBCS", candidate.CalibrationStep.NumberOfReplicates, (int)candidate.CalibrationStep.WeightAt, buretteConfig, CreateBuretteDriveConfig(candidate.BuretteDrive), CreateBalanceConfig(candidate.Balance))));
        }

        /// <summary>
        /// Chooses which burette to describe. The reference burette uses its equipment number with
        /// the flag set to true. The usage burette uses its device serial number with the flag set
        /// to false.
        /// </summary>
        private static Result<BuretteLarsConfig, IValidationState> CreateBuretteConfig(BuretteDevice burette, ReferenceBuretteEquipment referenceBurette, CurrentBurreteCalibrationReadModel currentCalibrationStep)
        {
            BuretteLarsConfig GetBuretteConfig(BuretteDevice e)
            {
                // The guard reports the outer parameter's name, so the exception points at the
                // argument that was passed in.
                e.ThrowIfNull(nameof(burette));

                return new BuretteLarsConfig(e.SerialNumber.Value, false, e.Volume.Value);
            }

            BuretteLarsConfig GetReferenceBuretteConfig(ReferenceBuretteEquipment i)
            {
                i.ThrowIfNull(nameof(referenceBurette));

                return new BuretteLarsConfig(i.EquipmentNumber, true, i.Volume.Value);
            }

            // A null step throws, unlike an unknown burette type, which becomes a failed result.
            currentCalibrationStep.ThrowIfNull(nameof(currentCalibrationStep));

            // Any BuretteType other than Reference or Usage yields a validation error rather than
            // an exception.
            return currentCalibrationStep switch
            {
                {BuretteType: BuretteCalibrationType.Reference} => GetReferenceBuretteConfig(referenceBurette),
                {BuretteType: BuretteCalibrationType.Usage} => GetBuretteConfig(burette),
                _ => ValidationStateBuilder.Zero<BuretteLarsConfig>()
                                           .AppendError(BuretteCalibrationErrors.InvalidCalibrationBuretteType(currentCalibrationStep.BuretteType))
            };
        }

        /// <summary>
        /// Only the drive's serial number goes into the config, and a null drive throws.
        /// </summary>
        private static BuretteDriveLarsConfig CreateBuretteDriveConfig(DeviceReadModel buretteDrive)
        {
            buretteDrive.ThrowIfNull(nameof(buretteDrive));

            return new BuretteDriveLarsConfig(buretteDrive.SerialNumber.Value);
        }

        /// <summary>
        /// The balance is described by its equipment number and model type, and a null balance
        /// throws.
        /// </summary>
        private static BalanceLarsConfig CreateBalanceConfig(BalanceEquipment balance)
        {
            balance.ThrowIfNull(nameof(balance));

            return new BalanceLarsConfig(balance.EquipmentNumber, balance.ModelType);
        }
    }
}
