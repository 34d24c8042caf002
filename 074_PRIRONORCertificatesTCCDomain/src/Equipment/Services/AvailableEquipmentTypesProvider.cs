using NorreRo.Common.Domain.Titrators.Abstractions;

namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Services
{
    /// <summary>
    /// Provides available equipment types.
    /// </summary>
    public sealed class AvailableEquipmentTypesProvider : IAvailableEquipmentTypesProvider, IService
    {
    }
}
