/*
 * Stores the raw weighings for one test point. Each group tags its readings with the test point,
 * the burette type and an action state, keeps the indexed values, and carries their mean and
 * standard deviation.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.BuretteCalibration.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.BurCalCert.Persistence.Storage.BuretteCalibration;

public class BuretteCalibrationMeasurementsGroupDataModel
{
    public LarsActionStateDataModel State { get; set; }

    public BuretteCalibrationCategoryDataModel WeightAt { get; set; }

    public BuretteCalibrationTypeDataModel Type { get; set; }

    /// <summary>
    /// Defaults to an empty read-only list, so a new group never exposes null measurements.
    /// </summary>
    public ReadOnlyCollection<BuretteCalibrationMeasurementDataModel> Measurements { get; set; } =
        new List<BuretteCalibrationMeasurementDataModel>().AsReadOnly();

    public BuretteMeasurementsCalculationsDataModel Calculations { get; set; }
}

public class BuretteCalibrationMeasurementDataModel
{
    /// <summary>
    /// Index identifies a reading within its group; nothing here enforces order or uniqueness.
    /// </summary>
    public long Index { get; set; }

    public NumericDataModel Value { get; set; }
}

public class BuretteMeasurementsCalculationsDataModel
{
    public NumericDataModel Mean { get; set; }

    public NumericDataModel StandardDeviation { get; set; }
}
