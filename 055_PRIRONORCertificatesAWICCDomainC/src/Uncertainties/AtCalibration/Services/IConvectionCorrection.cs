/*
 * Declares which weight set classes get a convection correction and returns the correction for a
 * given weight.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.ValueObjects.Enums;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.Services
{
    public interface IConvectionCorrection
    {
        IReadOnlyCollection<WeightSetClass> GetClassesWithConvectionCorrection();

        decimal GetCorrection(decimal weight);
    }
}
