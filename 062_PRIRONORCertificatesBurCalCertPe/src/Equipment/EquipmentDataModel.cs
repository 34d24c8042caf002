/*
 * Describes the equipment used in a calibration: a balance and a reference burette. Both derive
 * from an abstract base that carries the shared id, equipment number, certificate number and issue
 * date, and EquipmentSetDataModel pairs one of each. The reference burette stores its certified
 * volumes and uncertainties at the 10, 50 and 100 points as NumericDataModel, keeping exact and
 * rounded forms.
 */
using System;

namespace PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Equipment;

public sealed class BalanceDataModel : EquipmentDataModel
{
    public string ModelType { get; set; }
}

/// <summary>
/// The base is abstract, but EquipmentSetDataModel declares the concrete types. Deserialization can
/// therefore build both objects without type names in the JSON.
/// </summary>
public abstract class EquipmentDataModel
{
    public long Id { get; set; }

    public string EquipmentNumber { get; set; }

    public string CertificateNumber { get; set; }

    public DateTime? DateOfIssue { get; set; }
}

public class EquipmentSetDataModel
{
    public BalanceDataModel Balance { get; set; }

    public ReferenceBuretteDataModel ReferenceBurette { get; set; }
}

public sealed class ReferenceBuretteDataModel : EquipmentDataModel
{
    public string BuretteType { get; set; }

    /// <summary>
    /// Nullable, so an unknown nominal volume stays null rather than 0.
    /// </summary>
    public decimal? Volume { get; set; }

    public NumericDataModel CertifiedVolumeAt10 { get; set; }

    public NumericDataModel CertifiedVolumeAt50 { get; set; }

    public NumericDataModel CertifiedVolumeAt100 { get; set; }

    public NumericDataModel UncertaintyAt10 { get; set; }

    public NumericDataModel UncertaintyAt50 { get; set; }

    public NumericDataModel UncertaintyAt100 { get; set; }

    public NumericDataModel Uncertainty95 { get; set; }

    public bool IsImported { get; set; }
}
