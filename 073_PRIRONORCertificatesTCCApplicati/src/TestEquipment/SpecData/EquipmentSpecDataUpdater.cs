/*
 * Copies the stored test equipment configuration into spec data, where TestEquipmentService reads
 * the equipment set back when creating equipment. When the configuration is flagged to be kept for
 * the next certificate, its equipment set is written. Otherwise EquipmentSetReadModel.Empty is
 * written in its place. If the configuration cannot be read, nothing is written and that failure
 * is returned.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.SpecData;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Models;
using PRIRONOR.Certificates.TCC.Domain.Equipment.Respositories;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.TCC.Application.TestEquipment.SpecData
{
    public sealed class EquipmentSpecDataUpdater : ISpecDataUpdater
    {
        private readonly IEquipmentQueryRepository _equipmentQueryRepository;

        private readonly ISpecDataService _specDataService;

        public EquipmentSpecDataUpdater(
            ISpecDataService specDataService,
            IEquipmentQueryRepository equipmentQueryRepository)
        {
            _equipmentQueryRepository = equipmentQueryRepository.ThrowIfNull(nameof(equipmentQueryRepository));
            _specDataService = specDataService.ThrowIfNull(nameof(specDataService));
        }

        public async Task<Result<Unit, IValidationState>> Update(CancellationToken cancellationToken)
        {
            return await _equipmentQueryRepository
                .GetTestEquipment(cancellationToken)
                .Tap(cfg => 
                {
                    // Writing Empty rather than skipping the write replaces any set stored by an
                    // earlier update, so old equipment is not carried into the next creation.
                    if (cfg.StoreForNextCertificate)
                    {
                        return _specDataService.Update(cfg.EquipmentSet, cancellationToken);
                    }                    
                    return _specDataService.Update(EquipmentSetReadModel.Empty, cancellationToken);
                })
                .AsUnit()
                .ConfigureAwait(false);
        }
    }
}
