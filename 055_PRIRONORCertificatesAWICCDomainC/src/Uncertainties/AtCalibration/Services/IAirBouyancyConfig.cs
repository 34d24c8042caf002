/*
 * Declares a single query for the weight set classes that receive an air bouyancy correction.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects.Enums;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.Services
{
    public interface IAirBouyancyConfig
    {
        IReadOnlyCollection<WeightSetClass> GetClassesWithAirBouyancyCorrection();
    }
}
