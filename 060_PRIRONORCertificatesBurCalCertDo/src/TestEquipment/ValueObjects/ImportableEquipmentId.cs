/*
 * An equipment id that also records whether the burette came from an import. Equality compares
 * both the id value and this flag.
 */
using System.Collections.Generic;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.ValueObjects;

public sealed class ImportableEquipmentId : EquipmentId
{
    public ImportableEquipmentId(long id, bool isImported) : base(id)
    {
        IsImported = isImported;
    }

    public bool IsImported { get; }

    public static Result<ImportableEquipmentId, IValidationState> Create(long id, bool isImported) =>
        Validate(id).Map(_ => new ImportableEquipmentId(id, isImported));

    /// <summary>
    /// Unlike Create, this path skips Validate and wraps the id directly in a success result.
    /// </summary>
    public static Result<ImportableEquipmentId, IValidationState> CreateImported(long id) => new ImportableEquipmentId(id, true);

    /// <summary>
    /// With the flag included, id 5 imported and id 5 hand-set compare as unequal.
    /// </summary>
    protected override IEnumerable<object> GetEqualityComponents()
    {
        yield return Value;
        yield return IsImported;
    }
}
