using System.Collections.Generic;
using System.Linq;
using NorreRo.Common.Domain.Titrators.Extensions;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.BurCalCert.Domain.Common.Equipment.Candidates;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Candidates;

namespace PRIRONOR.Certificates.BurCalCert.Application.TestEquipment.Extensions
{
    /// <summary>
    /// Turns equipment DTOs into validation candidates, copying fields one to one so the domain
    /// rules see exactly what the client sent.
    /// </summary>
    public static class EquipmentDtoMapExtensions
    {
        public static BalanceCandidate ToCandidate(this BalanceEquipmentDto dto)
        {
            dto.ThrowIfNull(nameof(dto));

            var result = new BalanceCandidate();
            result.Id = dto.Id;
            result.EquipmentNumber = dto.EquipmentNumber;
            result.CertificateNumber = dto.CertificateNumber;
            result.Supplier = dto.Supplier;
            result.DateOfIssue = dto.DateOfIssue;
            result.ModelType = dto.ModelType;
            result.IsImported = dto.IsImported;

            return result;
        }

        public static ReferenceBuretteCandidate ToCandidate(this ReferenceBuretteEquipmentDto dto)
        {
            dto.ThrowIfNull(nameof(dto));

            var result = new ReferenceBuretteCandidate();
            result.Id = dto.Id;
            result.EquipmentNumber = dto.EquipmentNumber;
            result.CertificateNumber = dto.CertificateNumber;
            result.Supplier = dto.Supplier;
            result.DateOfIssue = dto.DateOfIssue;
            result.BuretteType = dto.BuretteType;
            result.Volume = dto.Volume;
            result.CertifiedVolumeAt10 = dto.CertifiedVolumeAt10;
            result.CertifiedVolumeAt50 = dto.CertifiedVolumeAt50;
            result.CertifiedVolumeAt100 = dto.CertifiedVolumeAt100;
            result.UncertaintyAt10 = dto.UncertaintyAt10;
            result.UncertaintyAt50 = dto.UncertaintyAt50;
            result.UncertaintyAt100 = dto.UncertaintyAt100;
            result.IsImported = dto.IsImported;
            // Uncertainty must have a value, otherwise reading Value fails; it is the one field
            // stored under a different name, Uncertainty95.
            result.Uncertainty95 = dto.Uncertainty.Value;
            
            return result;
        }

        /// <summary>
        /// A null or empty list gives a candidate with both devices null, so validation, not
        /// mapping, decides whether missing equipment is an error. When several devices share a
        /// type, only the first of each type is used; for example, two balances and one burette
        /// give the first balance plus that burette.
        /// </summary>
        public static TestEquipmentCandidate ToCandidate(this IEnumerable<EquipmentDto>? dtos)
        {
            return new(dtos?.OfType<BalanceEquipmentDto>().FirstOrDefault()?.ToCandidate(),
                dtos?.OfType<ReferenceBuretteEquipmentDto>().FirstOrDefault()?.ToCandidate());
        }
    }
}
