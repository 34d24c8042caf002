/*
 * Records which balance and reference burette a certificate uses, by id only, where a null id
 * means none is chosen. The public setters first build an id value through its Create method, and
 * Check stores it only when that succeeds. A reference burette can be set by hand or imported, and
 * the IsImported flag tells the two apart. ImportReferenceBurette reads that flag, so an import
 * that brings no id clears an imported burette but leaves a hand-set one in place.
 */
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using static NorreRo.Common.Domain.Titrators.Extensions.ThrowExtensions;
using static PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.TestEquipmentErrors;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Aggregates;

public sealed class TestEquipmentSet : BurCalCertAggregateRoot<CertificateId>
{
    public TestEquipmentSet()
    {
    }

    public EquipmentId BalanceId { get; private set; }
    public ImportableEquipmentId ReferenceBuretteId { get; private set; }

    /// <summary>
    /// Both Has properties simply test for null, so the Remove methods are what make them false
    /// again.
    /// </summary>
    public bool HasBalance => BalanceId != null;
    public bool HasReferenceBurette => ReferenceBuretteId != null;

    public static Result<TestEquipmentSet, IValidationState> Create() => new TestEquipmentSet();

    public Result<Unit, IValidationState> SetBalance(long id)
    {
        return EquipmentId.Create(id)
            .Check(SetBalance)
            .AsUnit();
    }

    public Result<Unit, IValidationState> SetReferenceBurette(long id)
    {
        // The false flag marks this burette as hand-set, which keeps ImportReferenceBurette from
        // removing it.
        return ImportableEquipmentId.Create(id, false)
            .Check(SetReferenceBurette)
            .AsUnit();
    }

    public Result<Unit, IValidationState> RemoveBalance()
    {
        BalanceId = null;

        return Pure();
    }

    public Result<Unit, IValidationState> RemoveReferenceBurette()
    {
        ReferenceBuretteId = null;

        return Pure();
    }

    /// <summary>
    /// With id 7, this stores an id built by CreateImported with IsImported true. With no id, it
    /// clears the burette only if the current one was imported, so a hand-set id 5 stays.
    /// </summary>
    public Result<Unit, IValidationState> ImportReferenceBurette(long? referenceBuretteId = null)
    {
        return Pure()
            .CheckIf(_ => referenceBuretteId.HasValue, _ => ImportableEquipmentId.CreateImported(referenceBuretteId.Value).Check(SetReferenceBurette))
            .CheckIf(_ => referenceBuretteId.HasValue == false && (ReferenceBuretteId?.IsImported ?? false), _ => RemoveReferenceBurette())
            .AsUnit();
    }

    private Result<Unit, IValidationState> SetReferenceBurette(ImportableEquipmentId referenceBuretteId)
    {
        ReferenceBuretteId = referenceBuretteId;

        return Pure();
    }

    private Result<Unit, IValidationState> SetBalance(EquipmentId balanceId)
    {
        BalanceId = balanceId;

        return Pure();
    }
}
