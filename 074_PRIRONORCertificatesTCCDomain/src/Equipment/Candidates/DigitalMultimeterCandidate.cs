using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates;

using System;
using NorreRo.Common.Domain.Swagger;

/// <summary>
/// Candidate equipment to use for a certificate's DigitalMultimeter.
/// </summary>
[UseOnSwagger]
public record DigitalMultimeterCandidate : NorreRo.Common.Domain.Titrators.Equipment.Candidates.EquipmentCandidate
{
    #region Attributes

    /// <summary>
    /// Model Type.
    /// </summary>
    public string? ModelType
    {
        // Init-only, so the value is fixed once the candidate is built; a changed model needs a
        // new record made with a with-expression.
        get;
        init;
    }

    /// <summary>
    /// DC Voltage Specification Accuracy.
    /// </summary>
    public string? DcVoltageAccuracy
    {
        // Held as free text next to the numeric Range, RangePercent and ReadingPercent below, so
        // nothing here keeps the two in agreement.
        get;
        init;
    }

    /// <summary>
    /// Range.
    /// </summary>
    public decimal Range
    {
        get;
        init;
    }

    /// <summary>
    /// Range Percent.
    /// </summary>
    public decimal RangePercent
    {
        get;
        init;
    }

    /// <summary>
    /// Reading Percent.
    /// </summary>
    public decimal ReadingPercent
    {
        get;
        init;
    }

    /// <summary>
    /// DC Current Specification Accuracy.
    /// </summary>
    public string? DcCurrentAccuracy
    {
        get;
        init;
    }

    /// <summary>
    /// DC Current Specification Range 1A.
    /// </summary>
    public decimal? RangeCurrentAt1A
    {
        // Null means no 1A figure was given, which differs from zero; record equality treats null
        // and 0 as unequal.
        get;
        init;
    }

    /// <summary>
    /// DC Current Specification Range 100mA.
    /// </summary>
    public decimal? RangeCurrentAt100mA
    {
        get;
        init;
    }

    /// <summary>
    /// DC Current Reading Percent 1A.
    /// </summary>
    public decimal? ReadingCurrentPercentAt1A
    {
        // The 1A and 100mA figures are separate nullable members, so one range may be filled while
        // the other stays null.
        get;
        init;
    }

    /// <summary>
    /// DC Current Reading Percent 100mA.
    /// </summary>
    public decimal? ReadingCurrentPercentAt100mA
    {
        get;
        init;
    }

    /// <summary>
    /// DC Current Range Percent 1A.
    /// </summary>
    public decimal? RangeCurrentPercentAt1A
    {
        get;
        init;
    }

    /// <summary>
    /// DC Current Range Percent 100mA.
    /// </summary>
    public decimal? RangeCurrentPercentAt100mA
    {
        get;
        init;
    }

    #endregion
}
