/*
 * Interface that returns capability records for a customer location number, with a default service
 * provider also passed in.
 */
using System.Collections.Generic;

namespace PRIRONOR.Certificates.Contracts.Common
{
    public interface ICmcDataProvider
    {
        IList<CalibrationAndMeasurementCapabilityContract> GetCalibrationAndMeasurementCapabilities(string customerLocationNumber, string defaultServiceProvider);
    }
}
