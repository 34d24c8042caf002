/*
 * Carries a micrometer's equipment data, fixing its equipment type and adding model, measurement
 * characteristics and adapter details to the EquipmentDto members.
 */
using PRIRONOR.Certificates.Common.Models;
using Newtonsoft.Json;
using System;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.Shared.Application.Equipment.Dtos
{
    public record MicrometerEquipmentDto : EquipmentDto
    {
        /// <summary>
        /// Computed rather than stored, so this record always reports Micrometer and no initializer
        /// can change it.
        /// </summary>
        public override EquipmentType Type => EquipmentType.Micrometer;
        public string ModelType { get; init; }
        public decimal Tolerance { get; init; }
        public decimal Repeatability { get; init; }
        public decimal Resolution { get; init; }
        public string AdapterSerialNumber { get; init; }
        public string AdapterSupplier { get; init; }
        /// <summary>
        /// Held as a string, unlike the decimal measurement fields above.
        /// </summary>
        public string TemperatureCoefficient { get; init; }
    }
}
