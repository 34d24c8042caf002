/*
 * Adapts the entity-to-DTO extension methods to the ITypeMapper interface, so a generic
 * type-mapping service can turn an EquipmentEntity into an EquipmentDto. Only fresh mapping is
 * offered.
 */
using System;
using PRIRONOR.Certificates.BurCalCert.Application.TestEquipment.Extensions;
using NorreRo.Common.Domain.Titrators.Equipment.Entities;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.BurCalCert.Domain.Common.Equipment.Entities;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.BurCalCert.Application.TestEquipment.Mappings
{
    public class EquipmentEntityToEquipmentDtoMapper :
        ITypeMapper<EquipmentEntity, EquipmentDto>
    {
        public EquipmentDto Map(EquipmentEntity source)
        {
            source.ThrowIfNull(nameof(source));

            // Unlike the general ToDto extension, an unknown subtype here raises ArgumentException
            // naming its runtime type.
            return source switch
            {
                BalanceEquipment balanceEntity => balanceEntity.ToDto(),
                ReferenceBuretteEquipment buretteEntity => buretteEntity.ToDto(),
                _ => throw new ArgumentException($"Invalid equipment type: {source.GetType().Name}")
            };
        }

        /// <summary>
        /// Mapping onto an existing DTO always throws, so callers must use the single-argument
        /// overload.
        /// </summary>
        public EquipmentDto Map(EquipmentEntity source, EquipmentDto initial)
        {
            throw new NotSupportedException();
        }
    }
}
