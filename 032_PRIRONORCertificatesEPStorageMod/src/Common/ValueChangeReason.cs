/*
 * Reasons why a recorded value changed or a test was cancelled; Init is 0 and the default, and
 * IncorrectTestConfiguration sits after the cancel group.
 */
namespace PRIRONOR.Certificates.EP.Storage.Models.Common;

public enum ValueChangeReason {
    Init,
    ReadingCopy,
    EnvDisturbance,
    IncorrectLoadLocation,
    IncorrectWeight,
    IncorrectLoad,
    TareChanged,
    ShapeChanged,
    DeviceNotSettled,
    ImproperlyTransposedReadingOrTypo,

    //Cancel Reasons
    CancelInterrupted,
    CancelTechnicalSoftwareDeviceMalfunction,
    CancelIncorrectTestSetupParams,

    IncorrectTestConfiguration
}
