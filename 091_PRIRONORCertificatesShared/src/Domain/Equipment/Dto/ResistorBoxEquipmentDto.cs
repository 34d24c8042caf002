/*
 * Equipment record for a resistor box that fixes its type and adds certified value, temperature
 * coefficient and optional uncertainty.
 */
using System;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.Shared.Application.Equipment.Dtos
{
    public record ResistorBoxEquipmentDto : EquipmentDto
    {
        public override EquipmentType Type => EquipmentType.ResistorBox;

        public decimal CertifiedValue { get; init; }

        public decimal TemperatureCoefficient { get; init; }

        /// <summary>
        /// Stays null unless set, while the two decimals above default to zero.
        /// </summary>
        public decimal? Uncertainty { get; init; }
    }
}
