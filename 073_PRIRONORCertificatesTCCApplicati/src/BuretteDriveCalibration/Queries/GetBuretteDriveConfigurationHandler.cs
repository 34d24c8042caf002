/*
 * Builds the burette drive configuration for a query by chaining lookups of the equipment
 * aggregate, its micrometer and the system device record for the requested component. Each step
 * goes through Bind or Map, so the first failure stops the chain and its validation state becomes
 * the result. On success the pieces form a configuration candidate, which is checked against the
 * specification factory and turned into the configuration only when that check passes.
 */
#region

using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Domain;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;
using PRIRONOR.Certificates.TCC.Application.Extensions;
using PRIRONOR.Certificates.TCC.Domain.BuretteDriveCalibration.Candidates;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Respositories;
using PRIRONOR.Certificates.TCC.Domain.SystemInfo.Repositories;

#endregion

namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Queries
{
    public sealed class GetBuretteDriveConfigurationHandler : IRequestHandler<GetBuretteDriveConfigurationQuery, Result<BuretteDriveLarsConfig, IValidationState>>
    {
        private readonly ISpecificationFactory _specFactory;
        private readonly IEquipmentRepository _equipmentRepository;

        private readonly ISystemDevicesRepository _devicesRepository;

        public GetBuretteDriveConfigurationHandler(IEquipmentRepository equipmentRepository,
            ISpecificationFactory specFactory,
            ISystemDevicesRepository devicesRepository)
        {
            _equipmentRepository = equipmentRepository ?? throw new ArgumentNullException(nameof(equipmentRepository));
            _specFactory = specFactory ?? throw new ArgumentNullException(nameof(specFactory));
            _devicesRepository = devicesRepository ?? throw new ArgumentNullException(nameof(devicesRepository));
        }

        public async Task<Result<BuretteDriveLarsConfig, IValidationState>> Handle(GetBuretteDriveConfigurationQuery request, CancellationToken cancellationToken)
        {
            // The micrometer is captured by the inner lambda so the device lookup can hand it to
            // the candidate. The device lookup, and its read of request.Id.ComponentId.Value, only
            // runs after both the equipment and the micrometer were found.
            return await _equipmentRepository.GetAsync(cancellationToken)
                   .Bind(eqAgg => eqAgg.GetMicrometer()
                   .Bind(micrometer => 
                   _devicesRepository.GetAsync(request.Id.ComponentId.Value, cancellationToken)
                   .Map(buretteDriveDto => new BuretteDriveLarsConfigCandidate("SANTidDrCePC", 
                   buretteDriveDto.SerialNumber, 
                   request.Id.RunOptions, 
                   micrometer))))
                    .Check((candidate) => _specFactory.IsSatisfiedBy(candidate))
                    .Map(candidate => candidate.ToLarsConfig())
                    .ConfigureAwait(false);
        }
    
    }
}
