using PRIRONOR.Certificates.Shared;

namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Candidates;

using System;
using NorreRo.Common.Domain.Swagger;

/// <summary>
/// Candidate equipment to use for a certificate's Micrometer.
/// </summary>
[UseOnSwagger]
public record MicrometerCandidate : NorreRo.Common.Domain.Titrators.Equipment.Candidates.EquipmentCandidate
{
    #region Attributes

    /// <summary>
    /// Model Type.
    /// </summary>
    public string? ModelType
    {
        // Record equality compares this along with every other member, so two candidates differing
        // only in model type are not equal.
        get;
        init;
    }

    /// <summary>
    /// Span of Error.
    /// </summary>
    public decimal SpanOfError
    {
        // Non-nullable, so an unset value reads as 0 rather than absent.
        get;
        init;
    }

    /// <summary>
    /// Repeatability.
    /// </summary>
    public decimal Repeatability
    {
        get;
        init;
    }

    /// <summary>
    /// Resolution.
    /// </summary>
    public decimal Resolution
    {
        get;
        init;
    }

    /// <summary>
    /// Serial Number of set adapter included when generating certificate.
    /// </summary>
    public string? AdapterSerialNumber
    {
        // Adapter details may be null when no adapter is set; serial number and supplier are not
        // required to be both present or both null.
        get;
        init;
    }

    /// <summary>
    /// Supplier of set adapter included when generating certificate.
    /// </summary>
    public string? AdapterSupplier
    {
        get;
        init;
    }

    #endregion
}
