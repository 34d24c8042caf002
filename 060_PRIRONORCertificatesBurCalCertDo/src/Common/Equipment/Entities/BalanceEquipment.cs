/*
 * Turns a BalanceCandidate into a BalanceEquipment entity once the candidate's Id passes
 * EquipmentId.Create. The private constructor leaves Create as the only way to build one from
 * outside the class. The common fields and ModelType are copied without further checks.
 */
using System;
using CSharpFunctionalExtensions;
using NorreRo.Common.Domain.Titrators.Equipment.Entities;
using NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;
using PRIRONOR.Certificates.BurCalCert.Domain.Common.Equipment.Candidates;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

namespace PRIRONOR.Certificates.BurCalCert.Domain.Common.Equipment.Entities;

public sealed class BalanceEquipment : EquipmentEntity
{
    private BalanceEquipment()
    {
    }

    public string ModelType { get; init; }

    public static Result<BalanceEquipment, IValidationState> Create(BalanceCandidate candidate)
    {
        // A null candidate throws instead of becoming a validation failure, so callers must guard
        // first.
        if (candidate == null) throw new ArgumentNullException(nameof(candidate));

        // Map builds the entity only when the id is valid; otherwise the id's validation state is
        // returned and no entity exists.
        return EquipmentId.Create(candidate.Id)
           .Map(eqId => new BalanceEquipment
            {
                Id = eqId,
                EquipmentNumber = candidate.EquipmentNumber,
                CertificateNumber = candidate.CertificateNumber,
                DateOfIssue = candidate.DateOfIssue,
                IsImported = candidate.IsImported,
                ModelType = candidate.ModelType
            });
    }
}
