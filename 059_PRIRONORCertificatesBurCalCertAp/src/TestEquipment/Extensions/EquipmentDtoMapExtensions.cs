/*
 * Converts equipment DTOs into domain candidate objects by copying fields one to one. A balance
 * DTO becomes a BalanceCandidate and a reference burette DTO becomes a ReferenceBuretteCandidate.
 * The collection overload picks at most one of each kind from a mixed list and pairs them into a
 * TestEquipmentCandidate, which TestEquipmentValidator passes to the aggregate's validation.
 */
using System.Collections.Generic;
using System.Linq;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.BurCalCert.Domain.Common.Equipment.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Candidates;

namespace PRIRONOR.Certificates.BurCalCert.Application.TestEquipment.Extensions
{
    public static class EquipmentDtoMapExtensions
    {
        public static BalanceCandidate ToCandidate(this BalanceEquipmentDto dto)
        {
            // Guard against a null DTO before any of its fields are read.
            dto.ThrowIfNull(nameof(dto));

            var result = new BalanceCandidate
            {
                Id = dto.Id,
                EquipmentNumber = dto.EquipmentNumber,
                CertificateNumber = dto.CertificateNumber,
                Supplier = dto.Supplier,
                DateOfIssue = dto.DateOfIssue,
                ModelType = dto.ModelType,
                IsImported = dto.IsImported,
            };

            return result;
        }

        public static ReferenceBuretteCandidate ToCandidate(this ReferenceBuretteEquipmentDto dto)
        {
            dto.ThrowIfNull(nameof(dto));

            // The nullable At10/At50/At100 volumes and uncertainties collapse to their type's
            // default through GetValueOrDefault, so a missing value reaches the candidate looking
            // the same as a recorded default value.
            var result = new ReferenceBuretteCandidate
            {
                Id = dto.Id,
                EquipmentNumber = dto.EquipmentNumber,
                CertificateNumber = dto.CertificateNumber,
                Supplier = dto.Supplier,
                DateOfIssue = dto.DateOfIssue,
                BuretteType = dto.BuretteType,
                Volume = dto.Volume,
                CertifiedVolumeAt10 = dto.CertifiedVolumeAt10.GetValueOrDefault(),
                CertifiedVolumeAt50 = dto.CertifiedVolumeAt50.GetValueOrDefault(),
                CertifiedVolumeAt100 = dto.CertifiedVolumeAt100.GetValueOrDefault(),
                UncertaintyAt10 = dto.UncertaintyAt10.GetValueOrDefault(),
                UncertaintyAt50 = dto.UncertaintyAt50.GetValueOrDefault(),
                UncertaintyAt100 = dto.UncertaintyAt100.GetValueOrDefault(),
                IsImported = dto.IsImported,
                Uncertainty95 = dto.Uncertainty.Value,
            };
            
            return result;
        }

        /// <summary>
        /// A null collection is accepted, and the null-conditional chains then pass null for both
        /// parts. Otherwise the first balance DTO and the first burette DTO in enumeration order
        /// are mapped, and later duplicates or other EquipmentDto subtypes are ignored. For
        /// example, [burette A, balance B, balance C] gives the pair (B, A). The collection is
        /// enumerated once per type.
        /// </summary>
        public static TestEquipmentCandidate ToCandidate(this IEnumerable<EquipmentDto>? dtos)
        {
            return new(dtos?.OfType<BalanceEquipmentDto>().FirstOrDefault()?.ToCandidate(),
                dtos?.OfType<ReferenceBuretteEquipmentDto>().FirstOrDefault()?.ToCandidate());
        }
    }
}
