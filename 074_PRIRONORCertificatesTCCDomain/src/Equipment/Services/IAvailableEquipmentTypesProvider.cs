using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;

namespace PRIRONOR.Certificates.TCC.Domain.Equipment.Services
{
    /// <summary>Provides the kinds of test equipment a TCC certificate can use.</summary>
    public interface IAvailableEquipmentTypesProvider : NorreRo.Common.Domain.Titrators.Abstractions.IService
    {
        IEnumerable<EquipmentType> GetTypes();
    }
}
