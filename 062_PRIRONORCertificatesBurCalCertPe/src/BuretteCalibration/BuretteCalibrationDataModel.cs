/*
 * Stores the results of a burette calibration. Measurements holds the raw weighing groups.
 * Calculations holds one derived record each for WeightAt10, WeightAt50 and WeightAt100, with
 * dispensed volume, normalized mean, uncertainty, and systematic and random errors each set
 * against an MPE with a verdict. Measured quantities use NumericDataModel, so the exact value and
 * the rounded value are stored together.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage.BuretteCalibration.Enums;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.BurCalCert.Persistence.Storage.BuretteCalibration;

public class BuretteCalibrationDataModel
{
    /// <summary>
    /// Defaults to an empty array, so code that enumerates a newly constructed model does not meet
    /// null.
    /// </summary>
    public IReadOnlyCollection<BuretteCalibrationMeasurementsGroupDataModel> Measurements { get; set; } = 
        System.Array.Empty<BuretteCalibrationMeasurementsGroupDataModel>();

    public BuretteCalibrationCalculationsDataModel Calculations { get; set; }

    /// <summary>
    /// The burette's nominal volume in mL and the reference burette's values the weighings were
    /// calculated with, so that the calibration can be read back.
    /// </summary>
    public int DeviceVolume { get; set; }

    public decimal UncertaintyAt10 { get; set; }

    public decimal UncertaintyAt50 { get; set; }

    public decimal UncertaintyAt100 { get; set; }

    public decimal CertifiedVolumeAt10 { get; set; }

    public decimal CertifiedVolumeAt50 { get; set; }

    public decimal CertifiedVolumeAt100 { get; set; }
}

public class BuretteCalibrationCalculationsDataModel
{
    /// <summary>
    /// Each of the three test points gets its own calculation record, and the record repeats its
    /// test point in its own WeightAt property.
    /// </summary>
    public BuretteCalibrationCalculationDataModel WeightAt10 { get; set; }

    public BuretteCalibrationCalculationDataModel WeightAt50 { get; set; }

    public BuretteCalibrationCalculationDataModel WeightAt100 { get; set; }
}

public class BuretteCalibrationCalculationDataModel
{
    public BuretteCalibrationCategoryDataModel WeightAt { get; set; }

    public ReadOnlyCollection<decimal> IntermediateNormalizedValuesSeriesBurette { get; set; }

    public NumericDataModel VolumeTested { get; set; }

    public NumericDataModel DispensedVolume { get; set; }

    public NumericDataModel MeanNormalized { get; set; }

    /// <summary>
    /// Systematic and random errors have the same shape: the computed error, its limit MPE, and a
    /// verdict.
    /// </summary>
    public BuretteCalibrationCalculationErrorDataModel SystematicError { get; set; }

    public BuretteCalibrationCalculationErrorDataModel RandomError { get; set; }

    public NumericDataModel Uncertainty { get; set; }
}

public class BuretteCalibrationCalculationErrorDataModel
{
    public NumericDataModel Error { get; set; }

    public NumericDataModel MPE { get; set; }

    /// <summary>
    /// The verdict is written by member name, such as "Passed", rather than by number. Reordering
    /// TestResultDataModel therefore leaves stored files readable, but renaming a member does not.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    public TestResultDataModel Result { get; set; }
}
