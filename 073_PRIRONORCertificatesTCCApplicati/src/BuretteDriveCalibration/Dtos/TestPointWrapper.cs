/*
 * Builds a calibration test point from a parameter collection by looking up entries by name,
 * ignoring case and taking the first match; the measured position is read only for tested points.
 */
using System;
using System.Linq;
using NorreRo.Common.Application.Extensions;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC;

namespace PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;

public class TestPointWrapper
{
    public TestPointWrapper(ParametersContainer param)
    {
        if (param == null)
        {
            throw new ArgumentNullException(nameof(param));
        }

        Index = param.Collection.FirstOrDefault(e =>
            e.Name.Equals("index", System.StringComparison.OrdinalIgnoreCase)).ToLong();

        Target = param.Collection.FirstOrDefault(e =>
            e.Name.Equals("abs_target_position", System.StringComparison.OrdinalIgnoreCase)).ToDecimal();

        // Measure stays null unless the "test" value is exactly "1".
        if (param.Collection.FirstOrDefault(e =>
                    e.Name.Equals("test", System.StringComparison.OrdinalIgnoreCase)).Value == "1")
        {
            Measure = param.Collection.FirstOrDefault(e =>
                e.Name.Equals("measured_position", System.StringComparison.OrdinalIgnoreCase)).ToDecimal();
        }
    }

    public int Index { get; init; }

    public decimal? Measure { get; init; }

    public decimal Target { get; init; }

    /// <summary>
    /// Truncates Index divided by ten, so index 37 gives 3.7 and column 3.
    /// </summary>
    public int Column => (int)(Index / 10m);
}
