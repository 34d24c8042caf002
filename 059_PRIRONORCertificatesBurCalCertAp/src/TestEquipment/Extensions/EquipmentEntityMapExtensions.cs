/*
 * Maps equipment entities back to their DTO forms. A general overload dispatches on the runtime
 * type to one of two concrete overloads, each of which copies the entity's fields onto a new DTO.
 * The shared fields are the identity, number, certificate, supplier, issue date and import flag.
 * The type mapper in the Mappings folder reuses the concrete overloads.
 */
using System;
using NorreRo.Common.Domain.Titrators.Equipment.Entities;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.BurCalCert.Domain.Common.Equipment.Entities;

namespace PRIRONOR.Certificates.BurCalCert.Application.TestEquipment.Extensions
{
    public static class EquipmentEntityMapExtensions
    {
        /// <summary>
        /// Dispatch is by runtime type. A null entity matches neither type pattern and falls to the
        /// discard arm, so it raises NotSupportedException rather than ArgumentNullException. Any
        /// other EquipmentEntity subtype also ends up in that arm.
        /// </summary>
        public static EquipmentDto ToDto(this EquipmentEntity equipment)
        {
            return equipment switch
            {
                BalanceEquipment balanceEntity => balanceEntity.ToDto(),
                ReferenceBuretteEquipment buretteEntity => buretteEntity.ToDto(),
                _ => throw new NotSupportedException()
            };
        }

        public static BalanceEquipmentDto ToDto(this BalanceEquipment entity)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            // The DTO is filled through property setters only after the null check, so a partly
            // built DTO is never returned.
            var result = new BalanceEquipmentDto();
            result.Id = entity.Id.Value;
            result.EquipmentNumber = entity.EquipmentNumber;
            result.CertificateNumber = entity.CertificateNumber;
            result.Supplier = entity.Supplier;
            result.DateOfIssue = entity.DateOfIssue;
            result.IsImported = entity.IsImported;
            result.ModelType = entity.ModelType;

            return result;
        }

        public static ReferenceBuretteEquipmentDto ToDto(this ReferenceBuretteEquipment entity)
        {
            if (entity == null)
                throw new ArgumentNullException(nameof(entity));

            var result = new ReferenceBuretteEquipmentDto();
            // The DTO takes the underlying Value of the entity's identifier rather than the
            // identifier object itself.
            result.Id = entity.Id.Value;
            result.EquipmentNumber = entity.EquipmentNumber;
            result.CertificateNumber = entity.CertificateNumber;
            result.Supplier = entity.Supplier;
            result.DateOfIssue = entity.DateOfIssue;
            result.IsImported = entity.IsImported;
            result.BuretteType = entity.BuretteType;
            result.Volume = entity.Volume;
            // The certified volumes and uncertainties are copied as they are, so the DTO keeps
            // whatever the entity holds. The defaulting to a fixed value happens later, in the
            // DTO-to-candidate mapping.
            result.CertifiedVolumeAt10 = entity.CertifiedVolumeAt10;
            result.CertifiedVolumeAt50 = entity.CertifiedVolumeAt50;
            result.CertifiedVolumeAt100 = entity.CertifiedVolumeAt100;
            result.UncertaintyAt10 = entity.UncertaintyAt10;
            result.UncertaintyAt50 = entity.UncertaintyAt50;
            result.UncertaintyAt100 = entity.UncertaintyAt100;

            return result;
        }
    }
}
