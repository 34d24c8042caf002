/*
 * Enumerations shared by the calibration models. Each one carries StringEnumConverter, so it is
 * stored by member name rather than by number.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.BurCalCert.Persistence.Storage.BuretteCalibration.Enums;

[JsonConverter(typeof(StringEnumConverter))]
public enum BuretteCalibrationCategoryDataModel
{
    WeightAt10,

    WeightAt50,

    WeightAt100,

    /// <summary>
    /// Ten, Fifty and Hundred are distinct members from WeightAt10 and its siblings, so JSON using
    /// either spelling reads back as a different value.
    /// </summary>
    Ten,

    Fifty,

    Hundred
}

[JsonConverter(typeof(StringEnumConverter))]
public enum BuretteCalibrationTypeDataModel
{
    RefBurette,

    SeriesBurette,

    Gravimetric,

    Volumetric
}

[JsonConverter(typeof(StringEnumConverter))]
public enum LarsActionStateDataModel
{
    /// <summary>
    /// Only the first five members have explicit numbers. The rest continue the count, so None is
    /// 5, Sent 6, Complete 7, APRErrorNok 8 and Misc 9.
    /// </summary>
    NotReadyForSendConfig = 0,

    ReadyForSendConfig = 1,

    ReadyForGetResults = 2,

    Succeeded = 3,

    Failed = 4,

    None,

    Sent,

    Complete,

    APRErrorNok,

    Misc
}
