/*
 * Builds a ReferenceBuretteEquipment entity from a ReferenceBuretteCandidate, following the same
 * steps as the balance factory but carrying the burette's type, volume, certified volumes and
 * uncertainties. The private constructor makes Create the only entry point from outside the class,
 * and the init-only properties are set once in its object initializer. Only the equipment id is
 * validated; the measurement values are copied as given.
 */
using System;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Equipment.Entities;
using NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Domain.Common.Equipment.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Common.Equipment.Entities;

public sealed class ReferenceBuretteEquipment : EquipmentEntity
{
    private ReferenceBuretteEquipment()
    {
    }

    public string BuretteType { get; init; }
    public decimal? Volume { get; init; }
    public decimal CertifiedVolumeAt10 { get; init; }
    public decimal CertifiedVolumeAt50 { get; init; }
    public decimal CertifiedVolumeAt100 { get; init; }
    public decimal UncertaintyAt10 { get; init; }
    public decimal UncertaintyAt50 { get; init; }
    public decimal UncertaintyAt100 { get; init; }
    /// <summary>
    /// Double, matching the candidate's Uncertainty95, while the other measurements are decimal.
    /// </summary>
    public double Uncertainty95 { get; init; }

    public static Result<ReferenceBuretteEquipment, IValidationState> Create(ReferenceBuretteCandidate candidate)
    {
        // A null candidate throws rather than producing a validation state, so callers must check
        // before calling.
        if (candidate == null) throw new ArgumentNullException(nameof(candidate));

        // The initializer runs only when EquipmentId.Create succeeds; otherwise its
        // IValidationState is returned unchanged. Volume stays null when the candidate's Volume is
        // null.
        return EquipmentId.Create(candidate.Id)
           .Map(eqId => new ReferenceBuretteEquipment
            {
                Id = eqId,
                EquipmentNumber = candidate.EquipmentNumber,
                CertificateNumber = candidate.CertificateNumber,
                DateOfIssue = candidate.DateOfIssue,
                IsImported = candidate.IsImported,
                BuretteType = candidate.BuretteType,
                Volume = candidate.Volume,
                CertifiedVolumeAt10 = candidate.CertifiedVolumeAt10,
                CertifiedVolumeAt50 = candidate.CertifiedVolumeAt50,
                CertifiedVolumeAt100 = candidate.CertifiedVolumeAt100,
                UncertaintyAt10 = candidate.UncertaintyAt10,
                UncertaintyAt50 = candidate.UncertaintyAt50,
                UncertaintyAt100 = candidate.UncertaintyAt100,
                Uncertainty95 = candidate.Uncertainty95
            });
    }
}
