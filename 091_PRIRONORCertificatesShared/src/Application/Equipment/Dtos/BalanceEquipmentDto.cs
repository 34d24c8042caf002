/*
 * Balance DTO whose Type getter always returns Balance; it adds only an optional ModelType string.
 */
using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
public record BalanceEquipmentDto : EquipmentDto
{
    public override EquipmentType Type => EquipmentType.Balance;

    public string? ModelType { get; set; }
}
