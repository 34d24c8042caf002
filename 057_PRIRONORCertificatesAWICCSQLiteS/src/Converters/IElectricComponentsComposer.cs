/*
 * Converts an electrical components DTO into ElectricComps rows for storage, and rebuilds an
 * ElectricalComponentsModel from such rows when reading.
 */
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Application.Dtos.ElectricalComponents;
using PRIRONOR.Certificates.AWICC.Domain.ElectricalComponents;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;

namespace PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters
{
  public interface IElectricComponentsComposer
  {
    IEnumerable<ElectricComps> Decompose(ElectricalComponentsDto dto);
    ElectricalComponentsModel Compose(IEnumerable<ElectricComps> attributes);
  }
}
