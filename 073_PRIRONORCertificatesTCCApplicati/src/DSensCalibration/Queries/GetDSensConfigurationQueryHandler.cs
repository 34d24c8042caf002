/*
 * Answers a configuration query in three steps. It builds a DSensLarsConfigCandidate from the
 * equipment aggregate's digital multimeter and resistor box and from the serial number of the
 * system device with the request's component id. It then validates that candidate with the
 * specification factory and converts it to a DSensLarsConfig. Every step returns a Result, so the
 * first failure short-circuits the chain and is returned as its IValidationState; later lookups
 * and checks never run.
 */
namespace PRIRONOR.Certificates.TCC.Application.DSensCalibration.Queries
{
    using CSharpFunctionalExtensions;
    using global::PRIRONOR.Certificates.DDD.Core;
    using global::PRIRONOR.Certificates.DDD.Core.Domain;
    using global::PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using global::PRIRONOR.Certificates.TCC.Application.DSensCalibration.Dtos;
    using global::PRIRONOR.Certificates.TCC.Domain.DSensCalibration.Candidates;
    using global::PRIRONOR.Certificates.TCC.Domain.Equipment.Respositories;
    using MediatR;
    using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using global::PRIRONOR.Certificates.TCC.Application.Extensions;
    using global::PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;

    public class GetDSensConfigurationQueryHandler: IRequestHandler<GetDSensConfigurationQuery,Result<DSensLarsConfig,IValidationState>>
    {
        private readonly ISpecificationFactory _specFactory;
        private readonly IEquipmentRepository _equipmentRepository;
        private readonly ISystemDevicesRepository _devicesRepository;
        
        public GetDSensConfigurationQueryHandler(IEquipmentRepository equipmentRepository,ISpecificationFactory specFactory,
            ISystemDevicesRepository devicesRepository)
        {
            _equipmentRepository = equipmentRepository??throw new ArgumentNullException(nameof(equipmentRepository));
            _specFactory = specFactory??throw new ArgumentNullException((nameof(specFactory)));
            _devicesRepository = devicesRepository?? throw new ArgumentNullException(nameof(devicesRepository));
        }
        public async Task<Result<DSensLarsConfig, IValidationState>> Handle(GetDSensConfigurationQuery request, 
            CancellationToken cancellationToken)
        {
            // A null request throws rather than producing a failed Result, so callers see an
            // exception and not a validation state.
            if (request==null)
            {
                throw new ArgumentNullException(nameof(request));
            }
            // Check keeps the candidate only if IsSatisfiedBy succeeds. Otherwise that failure
            // replaces the candidate and ToLarsConfig is skipped.
            return await BuildCandidate(request.Id.ComponentId, cancellationToken)
                .Check(candidate=>_specFactory.IsSatisfiedBy(candidate))
                .Map(candidate=> candidate.ToLarsConfig())
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Chains the lookups in a fixed order: equipment, multimeter, resistor box, then device.
        /// If the aggregate lacks either instrument, the device repository is never queried.
        /// </summary>
        private async Task<Result<DSensLarsConfigCandidate,IValidationState>> BuildCandidate(ComponentId id,
            CancellationToken cancellationToken)
        {
            // BuildCandidate cannot rely on Handle having checked the id, so it guards its own
            // parameter and throws instead of returning a failure.
            if (id==null)
            {
                throw new ArgumentNullException(nameof(id));
            }
            return await _equipmentRepository.GetAsync(cancellationToken)
                .Bind(eqAgg => eqAgg.GetDigitalMultimeter().Bind(digitalMultimeter =>
                    eqAgg.GetResistorBox().Bind(resistorBox => _devicesRepository.GetAsync(id.Value,cancellationToken)
                        .Map(dSensDto => 
                        new DSensLarsConfigCandidate("SANTidSeCePolC", dSensDto.SerialNumber, digitalMultimeter, resistorBox)))))
                .ConfigureAwait(false);
        }
    }
}
