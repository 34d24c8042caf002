using System;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;

namespace PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;

public record EquipmentDto : OpinionatedDto
{
    public long Id { get; set; }
    public string EquipmentNumber { get; set; }
    public string CertificateNumber { get; set; }
    public string Supplier { get; set; }
    /// <summary>
    /// No ordering between issue and due date is enforced here.
    /// </summary>
    public DateTime? DateOfIssue { get; set; }
    public bool IsImported { get; set; }
    /// <summary>
    /// Set while a test uses the equipment; the selection screens then keep it from being removed.
    /// </summary>
    public bool IsInUse { get; set; }
    public DateTime? CalibrationDueDate { get; init; }
    public string CalibrationLab { get; init; }
    public string Description1 { get; init; }
    public string Description2 { get; init; }
    /// <summary>
    /// Virtual so each subclass pins its type; on a plain EquipmentDto it holds the initialised
    /// value, else the enum default.
    /// </summary>
    public virtual EquipmentType Type { get; init; }
    public double? Uncertainty { get; init; }
}
