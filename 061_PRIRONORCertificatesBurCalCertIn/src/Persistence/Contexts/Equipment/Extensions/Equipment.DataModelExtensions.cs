/*
 * Converts balance and reference burette equipment, from either domain entities or application
 * DTOs, into their persistence data models. Each of the four overloads rejects null with
 * ArgumentNullException, then copies fields one to one. The burette overloads pass every volume
 * and uncertainty value through the shared ToDataModel extension with the argument 4, so both
 * sources are stored the same way.
 */
using System;
using PRIRONOR.Certificates.BurCalCert.Domain.Common.Equipment.Entities;
using PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Extensions;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Equipment;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.Contexts.Equipment.Extensions
{
   /// <summary>
   /// DataModel extension methods for BuretteEquipmentEntity's
   /// </summary>
   public static class EquipmentDataModelExtensions
   {
      /// <summary>
      /// Returns an INSTANCE of <see cref="BalanceDataModel"/>
      /// </summary>
      public static BalanceDataModel ToDataModel(this BalanceEquipment entity)
      {
         // Explicit check rather than ThrowIfNull, with the same outcome: a null entity fails
         // before any property is read.
         if (entity is null)
         {
            throw new ArgumentNullException(nameof(entity));
         }

         // The entity's Id is a wrapper, so its Value is stored, whereas the DTO overload takes Id
         // directly.
         return new BalanceDataModel()
         {
            Id = entity.Id.Value,
            EquipmentNumber = entity.EquipmentNumber,
            CertificateNumber = entity.CertificateNumber,
            DateOfIssue = entity.DateOfIssue,
            ModelType = entity.ModelType
         };
      }

      /// <summary>
      /// Returns an INSTANCE of <see cref="ReferenceBuretteDataModel"/>
      /// </summary>
      public static ReferenceBuretteDataModel ToDataModel(this ReferenceBuretteEquipment entity)
      {
         // The guard must come first, because the initializer below reads entity for every field.
         if (entity is null)
         {
            throw new ArgumentNullException(nameof(entity));
         }

         // Certified volumes and uncertainties at 10, 50 and 100 each go through ToDataModel(4).
         // Uncertainty95 is first cast to decimal so the same conversion applies to it.
         return new ReferenceBuretteDataModel()
         {
            Id = entity.Id.Value,
            EquipmentNumber = entity.EquipmentNumber,
            CertificateNumber = entity.CertificateNumber,
            DateOfIssue = entity.DateOfIssue,
            BuretteType = entity.BuretteType,
            Volume = entity.Volume,
            CertifiedVolumeAt10 = entity.CertifiedVolumeAt10.ToDataModel(4),
            CertifiedVolumeAt50 = entity.CertifiedVolumeAt50.ToDataModel(4),
            CertifiedVolumeAt100 = entity.CertifiedVolumeAt100.ToDataModel(4),
            UncertaintyAt10 = entity.UncertaintyAt10.ToDataModel(4),
            UncertaintyAt50 = entity.UncertaintyAt50.ToDataModel(4),
            UncertaintyAt100 = entity.UncertaintyAt100.ToDataModel(4),
            Uncertainty95 = ((decimal)entity.Uncertainty95).ToDataModel(4),
            IsImported = entity.IsImported
         };
      }

      /// <summary>
      /// Returns an INSTANCE of <see cref="BalanceDataModel"/>.
      /// </summary>
      /// <exception cref="ArgumentNullException">Parameter cannot be null</exception>
      public static BalanceDataModel ToDataModel(this Shared.Application.Equipment.Dtos.BalanceEquipmentDto dto)
      {
         if (dto is null)
         {
            throw new ArgumentNullException(nameof(dto));
         }

         // Same shape as the entity overload for balances, so a balance saved from either source
         // yields matching data models.
         return new BalanceDataModel
         {
            Id = dto.Id,
            EquipmentNumber = dto.EquipmentNumber,
            CertificateNumber = dto.CertificateNumber,
            DateOfIssue = dto.DateOfIssue,
            ModelType = dto.ModelType
         };
      }

      /// <summary>
      /// Returns an INSTANCE of <see cref="ReferenceBuretteDataModel"/>.
      /// </summary>
      /// <exception cref="ArgumentNullException">Parameter cannot be null</exception>
      public static ReferenceBuretteDataModel ToDataModel(this Shared.Application.Equipment.Dtos.ReferenceBuretteEquipmentDto dto)
      {
         // A null DTO throws here instead of failing later when its Uncertainty value is read.
         if (dto is null)
         {
            throw new ArgumentNullException(nameof(dto));
         }

         // Mirrors the entity burette mapping, except that Uncertainty95 comes from the DTO's
         // Uncertainty value and IsImported is not set, leaving it at the data model's default.
         return new ReferenceBuretteDataModel
         {
            Id = dto.Id,
            EquipmentNumber = dto.EquipmentNumber,
            CertificateNumber = dto.CertificateNumber,
            DateOfIssue = dto.DateOfIssue,
            BuretteType = dto.BuretteType,
            Volume = dto.Volume,
            CertifiedVolumeAt10 = dto.CertifiedVolumeAt10.ToDataModel(4),
            CertifiedVolumeAt50 = dto.CertifiedVolumeAt50.ToDataModel(4),
            CertifiedVolumeAt100 = dto.CertifiedVolumeAt100.ToDataModel(4),
            UncertaintyAt10 = dto.UncertaintyAt10.ToDataModel(4),
            UncertaintyAt50 = dto.UncertaintyAt50.ToDataModel(4),
            UncertaintyAt100 = dto.UncertaintyAt100.ToDataModel(4),
            Uncertainty95 = ((decimal)dto.Uncertainty.Value).ToDataModel(4)
         };
      }
   }
}
