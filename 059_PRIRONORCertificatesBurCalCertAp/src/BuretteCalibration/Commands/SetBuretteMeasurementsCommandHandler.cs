/*
 * Records a measurement group on the burette calibration aggregate. It loads the test equipment
 * and the calibration, combines both results, and builds a candidate from the request plus the
 * reference burette's certified volumes and uncertainties. It then saves the calibration and
 * dispatches its domain events. Each step runs only if the steps before it succeeded, and the
 * first validation failure becomes the returned result.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Extensions;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Repositories;
using PRIRONOR.Certificates.BurCalCert.Domain.Common.Equipment.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.Extensions;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Aggregates;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Repositories;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Commands
{
    /// <summary>
    /// Returns Unit on success, so callers learn only whether the update went through; every
    /// failure arrives as an IValidationState.
    /// </summary>
    public sealed class SetBuretteMeasurementsCommandHandler : IRequestHandler<SetBuretteMeasurementsCommand, Result<Unit, IValidationState>>
    {
        private readonly IBuretteCalibrationRepository _buretteCalibrationRepository;
        private readonly IDomainEventDispatcher _domainEventDispatcher;
        private readonly ITestEquipmentRepository _testEquipmentRepository;

        public SetBuretteMeasurementsCommandHandler(
            IBuretteCalibrationRepository buretteCalibrationRepository,
            IDomainEventDispatcher domainEventDispatcher,
            ITestEquipmentRepository testEquipmentRepository)
        {
            _buretteCalibrationRepository = buretteCalibrationRepository.ThrowIfNull(nameof(buretteCalibrationRepository));
            _domainEventDispatcher = domainEventDispatcher.ThrowIfNull(nameof(domainEventDispatcher));
            _testEquipmentRepository = testEquipmentRepository.ThrowIfNull(nameof(testEquipmentRepository));
        }

        public async Task<Result<Unit, IValidationState>> Handle(SetBuretteMeasurementsCommand request, CancellationToken cancellationToken)
        {
            request.ThrowIfNull(nameof(request));

            // Both reads take only the token and are awaited one after the other, so the second
            // runs even when the first failed, and Combine can then report both problems together.
            var referenceBuretteResult = await _testEquipmentRepository.GetAsync(cancellationToken).ConfigureAwait(false);
            var buretteCalibrationResult = await _buretteCalibrationRepository.GetAsync(cancellationToken).ConfigureAwait(false);

            // Combine yields a tuple (Item1 equipment, Item2 calibration) only when both reads
            // succeed; otherwise Flatten merges the failures. Check keeps the tuple but stops on a
            // failed result, so a rejected SetMeasurementsGroup skips saving, and a failed save
            // skips event dispatch.
            return await referenceBuretteResult.Combine(buretteCalibrationResult, ValidationStateBuilder.Flatten)
                                               .Check(data => data.Item2.SetMeasurementsGroup(Map(request.LarsDto, data.Item1.ReferenceBurette)))
                                               .Check(data => _buretteCalibrationRepository.AddOrUpdateAsync(data.Item2, cancellationToken))
                                               .Tap(data => _domainEventDispatcher.DispatchDomainEvents(data.Item2, cancellationToken))
                                               .AsUnit()
                                               .ConfigureAwait(false);
        }

        /// <summary>
        /// Builds the domain candidate from the request DTO and the reference burette; a null
        /// Measurements list is passed on as null rather than an empty collection.
        /// </summary>
        private static SetBuretteMeasurementsCandidate Map(
            BuretteCalibrationMeasurementsGroupDto larsDto,
            ReferenceBuretteEquipment referenceBurette)
            => new SetBuretteMeasurementsCandidate(
                GetUncertaintyValuePerVolume(referenceBurette),
                GetCertifiedVolumes(referenceBurette),
                larsDto.WeightAt,
                larsDto.Type,
                larsDto.Measurements?.Select(Map).ToReadOnlyCollection());

        /// <summary>
        /// Takes the certified volumes at 10, 50 and 100 in that order, which must match the
        /// constructor's parameter order.
        /// </summary>
        private static CertifiedVolumes GetCertifiedVolumes(ReferenceBuretteEquipment referenceBurette)
            => new CertifiedVolumes(
                referenceBurette.CertifiedVolumeAt10,
                referenceBurette.CertifiedVolumeAt50,
                referenceBurette.CertifiedVolumeAt100);

        /// <summary>
        /// Same positional mapping as GetCertifiedVolumes, but for the uncertainties at 10, 50 and
        /// 100.
        /// </summary>
        private static UncertaintyValuePerVolume GetUncertaintyValuePerVolume(ReferenceBuretteEquipment referenceBurette)
            => new UncertaintyValuePerVolume(
                referenceBurette.UncertaintyAt10,
                referenceBurette.UncertaintyAt50,
                referenceBurette.UncertaintyAt100);

        /// <summary>
        /// Copies index and value unchanged, with no ordering or duplicate-index check at this
        /// point.
        /// </summary>
        private static BuretteMeasurementCandidate Map(
            BuretteCalibrationMeasurementDto dto)
            => new BuretteMeasurementCandidate(dto.Index, dto.Value);
    }
}
