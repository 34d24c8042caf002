/*
 * Builds an aggregate that pairs a balance with a reference burette from a candidate, returning
 * either the aggregate or a validation state. Create runs Validate first, then builds each
 * equipment entity from the candidate. It merges the two results and constructs the aggregate only
 * when every step succeeds. Within this class, the private constructor is reached only through
 * Create.
 */
using CSharpFunctionalExtensions;
using MediatR;
using PRIRONOR.Certificates.BurCalCert.Domain.Abstractions;
using PRIRONOR.Certificates.BurCalCert.Domain.Common.Equipment.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;
using PRIRONOR.Certificates.Shared.Types;
using static PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.TestEquipmentErrors;
using static NorreRo.Common.Domain.Titrators.Extensions.ThrowExtensions;
using static PRIRONOR.Certificates.DDD.Core.Domain.Validation.ValidationStateBuilder;

namespace PRIRONOR.Certificates.BurCalCert.Domain.TestEquipment.Aggregates;

public sealed class TestEquipmentAggregate : BurCalCertAggregateRoot<CertificateId>
{
    private TestEquipmentAggregate(BalanceEquipment balance, ReferenceBuretteEquipment referenceBurette)
    {
        Balance = balance.ThrowIfNull(nameof(balance));
        ReferenceBurette = referenceBurette.ThrowIfNull(nameof(referenceBurette));
    }

    public BalanceEquipment Balance { get; private set; }
    public ReferenceBuretteEquipment ReferenceBurette { get; private set; }

    public static Result<TestEquipmentAggregate, IValidationState> Create(TestEquipmentCandidate candidate)
    {
        // Validate runs first, so a candidate missing either part fails here and neither entity
        // Create is called with a null input. Combine joins the burette result to the balance
        // result, merging their validation states through Flatten.
        return Validate(candidate)
            .Bind(_ => BalanceEquipment.Create(candidate.Balance))
            .Combine(_ => ReferenceBuretteEquipment.Create(candidate.ReferenceBurette), Flatten)
            .Map((balance, refBur) => new TestEquipmentAggregate(balance, refBur));
    }

    /// <summary>
    /// Each missing part adds its own error code, BalanceIsRequired or ReferenceBuretteIsRequired,
    /// to the candidate's not-null check.
    /// </summary>
    public static Result<Unit, IValidationState> Validate(TestEquipmentCandidate candidate)
    {
        return Pure(candidate.ThrowIfNull(nameof(candidate)))
            .AppendErrors(_ => candidate.AutoRequireArgument(nameof(candidate)).NotNull().Errors)
            .AppendErrorIf(candidate.Balance == null, BalanceIsRequired())
            .AppendErrorIf(candidate.ReferenceBurette == null, ReferenceBuretteIsRequired())
            .AsUnit();
    }
}
