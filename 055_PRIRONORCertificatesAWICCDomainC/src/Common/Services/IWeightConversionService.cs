/*
 * Converts a mass value between units; one overload takes this domain's MassUnitOfMeasure, the
 * other takes the device contracts enum of the same name.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services
{
    public interface IWeightConversionService
    {
        decimal Convert(decimal value, MassUnitOfMeasure sourceUnitOfMeasure, MassUnitOfMeasure targerUnitOFMeasure);
        decimal Convert(decimal value, PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure sourceUnitOfMeasure, PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure targerUnitOFMeasure);

    }
}
