/*
 * Carries a weight set's identity and calibration data, its items, totals and opinions, and
 * defines value equality over ten identity fields only. Equals and GetHashCode use the same
 * fields, so Order, Items, the three flags, the totals and Opinions never affect whether two
 * instances are equal.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Enums;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.Shared.Application.WeightSets;

public class WeightSetDto 
{
    public WeightSetType Type { get; set; }

    // Determine tolerance
    public WeightSetClass Class { get; set; }
    public WeightSystem WeightSystem { get; set; }

    public string WeightSetNumber { get; set; }

    public string CertificateNumber { get; set; }

    public DateTime IssueDate { get; set; }

    public DateTime CalibrationDueDate { get; set; }

    public string CalibrationLab { get; set; } // NCSLI 8778

    public string Description1 { get; set; } // Junior Set for ASTM Daily Test
    public string Description2 { get; set; } // [C]ertified to 1993

    public short? Order { get; set; }

    public ReadOnlyCollection<WeightSetItemDto> Items { get; set; }

    public bool InUse { get; set; }

    public bool IsPrimary { get; set; }

    public bool IsImported { get; set; }

    public decimal TotalNominalInGrams { get; set; }

    public decimal TotalCmvInGrams { get; set; }

    /// <summary>
    /// Starts as an empty list, so opinions can be added without a null check, though the setter
    /// can still replace it.
    /// </summary>
    public IList<Opinion> Opinions { get; set; } = new List<Opinion>();


    /// <summary>
    /// Hashes exactly the fields Equals compares, so equal instances hash alike; keep both lists in
    /// step when adding a field.
    /// </summary>
    public override int GetHashCode()
    {
        return HashCodeHelper.GetHashCode(Type, Class, WeightSystem,
            WeightSetNumber, CertificateNumber, IssueDate,
            CalibrationDueDate, CalibrationLab, Description1, Description2);
    }

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(this, obj)) return true;

        var item = obj as WeightSetDto;

        // Any object that is not a WeightSetDto, including null, is unequal.
        if (item == null)
            return false;

        // String != compares ordinally by value, and DateTime != compares ticks while ignoring
        // Kind.
        if (item.Type != Type ||
            item.Class != Class ||
            item.WeightSystem != WeightSystem ||
            item.WeightSetNumber != WeightSetNumber ||
            item.CertificateNumber != CertificateNumber ||
            item.IssueDate != IssueDate ||
            item.CalibrationDueDate != CalibrationDueDate ||
            item.CalibrationLab != CalibrationLab ||
            item.Description1 != Description1 ||
            item.Description2 != Description2)
            return false;

        return true;
    }
}
