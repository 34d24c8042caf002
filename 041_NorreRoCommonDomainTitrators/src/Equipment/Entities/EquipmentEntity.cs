/*
 * Abstract entity keyed by EquipmentId that holds equipment and certificate numbers, supplier, an
 * optional issue date and an import flag, all settable only by subclasses.
 */
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;
using System;

namespace NorreRo.Common.Domain.Titrators.Equipment.Entities;

public abstract class EquipmentEntity : Entity<EquipmentId> {
    public string EquipmentNumber { get; protected set; }
    public string CertificateNumber { get; protected set; }
    public string Supplier { get; protected set; }
    public DateTime? DateOfIssue { get; protected set; }
    public bool IsImported { get; protected set; }

    protected EquipmentEntity() {
    }
}
