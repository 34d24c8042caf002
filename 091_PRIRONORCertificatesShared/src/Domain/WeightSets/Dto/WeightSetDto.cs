/*
 * Mutable record describing one weight set: its identity, certificate and calibration dates,
 * descriptive text, status flags, gram totals, and its items and opinions. Items starts as an
 * empty array and Opinions as an empty list, so neither is null after construction.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;

public record WeightSetDto
{
    public WeightSetType Type { get; set; }
    public WeightSetClass Class { get; set; }
    public WeightSystem WeightSystem { get; set; }
    public string? WeightSetNumber { get; set; }
    public string? CertificateNumber { get; set; }
    public DateTime IssueDate { get; set; }
    public DateTime CalibrationDueDate { get; set; }
    public string? CalibrationLab { get; set; }
    public string? Description1 { get; set; }
    public string? Description2 { get; set; }
    public short? Order { get; set; }
    public IReadOnlyCollection<WeightSetItemDto> Items { get; set; } = Array.Empty<WeightSetItemDto>();
    public bool InUse { get; set; }
    public bool IsPrimary { get; set; }
    public bool IsImported { get; set; }
    public decimal TotalNominalInGrams { get; set; }
    public decimal TotalCmvInGrams { get; set; }
    public IList<Opinion> Opinions { get; set; }

    /// <summary>
    /// The constructor body runs before any object initializer, which can still replace this list.
    /// </summary>
    public WeightSetDto() => Opinions = new List<Opinion>();
}
