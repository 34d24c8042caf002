using System.Collections.Generic;
using System.Linq;
using NorreRo.Common.Domain.Titrators.Abstractions;
using NorreRo.Common.Domain.Titrators.Equipment.ValueObjects;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Services
{
    /// <summary>
    /// Provides available equipment types.
    /// </summary>
    public sealed class AvailableEquipmentTypesProvider : IAvailableEquipmentTypesProvider, IService
    {
        /// <summary>
        /// The types of the equipment the TCC tests take: micrometer, multimeters, resistor box and
        /// generator interface tester.
        /// </summary>
        public IEnumerable<EquipmentType> GetTypes() =>
            new[]
            {
                EquipmentDescriptor.Micrometer,
                EquipmentDescriptor.DSensCoulometerBoardDigitalMultimeter,
                EquipmentDescriptor.DSensDigitalMultimeter,
                EquipmentDescriptor.ResistorBox,
                EquipmentDescriptor.GeneratorInterfaceTester
            }.Select(descriptor => descriptor.EquipmentType).Distinct();
    }
}
