/*
 * Assembles the calibration configuration for a coulometer board from the recorded equipment.
 * BuildCandidate loads the equipment, reads the digital multimeter and the generator interface
 * tester from it, and wraps their equipment numbers in a configuration candidate. Handle then has
 * the specification factory judge that candidate and maps an accepted one to the returned
 * configuration. A failure at any stage passes through unchanged and stops everything after it,
 * whether it comes from loading, from reading either device or from the specification.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Mappings;
using PRIRONOR.Certificates.TCC.Domain.CoulometerBoardCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Entities;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Respositories;
using System.Threading;
using System.Threading.Tasks;
using ValidationStateBuilder = PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.TCC.Application.CoulometerBoardCalibration.Queries
{
    public partial class GetCoulometerBoardCalibrationConfigurationQueryHandler: IRequestHandler<GetCoulometerBoardCalibrationConfigurationQuery, Result<CoulometerBoardCalibrationLarsConfig, IValidationState>>
    {
        private readonly ISpecificationFactory _specFactory;
        private readonly IEquipmentRepository _equipmentRepository;
        public GetCoulometerBoardCalibrationConfigurationQueryHandler(ISpecificationFactory specFactory, IEquipmentRepository equipmentRepository)
        {
            _specFactory = specFactory.ThrowIfNull(nameof(specFactory));
            _equipmentRepository = equipmentRepository.ThrowIfNull(nameof(equipmentRepository));
        }

        /// <summary>
        /// The configuration is handed out only when the specification accepts the candidate (as the
        /// sensor and burette drive configuration queries do).
        /// </summary>
        public async Task<Result<CoulometerBoardCalibrationLarsConfig, IValidationState>> Handle(
            GetCoulometerBoardCalibrationConfigurationQuery request, CancellationToken cancellationToken)
        {
            request.ThrowIfNull(nameof(request));
            return await BuildCandidate(request, cancellationToken)
                .Check(candidate => _specFactory.IsSatisfiedBy(candidate))
                .Map(candidate => candidate.ToLarsConfig())
                .ConfigureAwait(false);
        }
        /// <summary>
        /// Returns the candidate itself rather than a finished configuration, so Handle can test it
        /// against the specification before mapping it.
        /// </summary>
        private async Task<Result<CoulometerBoardCalibrationLarsConfigCandidate, IValidationState>> BuildCandidate(GetCoulometerBoardCalibrationConfigurationQuery request, CancellationToken cancellationToken)
        {
            // Combine lets Map run only when both device lookups succeed, and if both fail,
            // ValidationStateBuilder.Flatten merges their two error states into one. The tester's
            // number is read through a null-conditional, so a successful lookup that yields no
            // tester gives the candidate a null number. The multimeter, by contrast, is
            // dereferenced directly.
            return await _equipmentRepository.GetAsync(cancellationToken)
                .Bind(
                    eq => eq.GetDigitalMultimeter()
                        .Combine(eq.GetGeneratorInterfaceTester(), ValidationStateBuilder.Flatten)
                            .Map((DigitalMultimeterEntity digitalMultimeter, GeneratorInterfaceTesterEntity generatorInterfaceTester)
                                => new CoulometerBoardCalibrationLarsConfigCandidate(
                                    "SANTiCouCeGen",
                                    new DigitalMultimeterLarsConfigCandidate(digitalMultimeter.EquipmentNumber),
                                    new GeneratorInterfaceTesterLarsConfigCandidate(generatorInterfaceTester?.EquipmentNumber)
                                    )
                                )
                ).ConfigureAwait(false);

        }
    }
}
