/*
 * Balance equipment record: the base equipment fields plus a model type, with Type always reading
 * Balance.
 */
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Shared.Domain.Equipment.Dto;

public record BalanceEquipmentDto : EquipmentDto
{
    public override EquipmentType Type => EquipmentType.Balance;
    public string ModelType { get; init; }
}
