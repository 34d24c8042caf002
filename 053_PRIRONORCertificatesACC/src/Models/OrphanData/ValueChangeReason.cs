/*
 * Reasons recorded for a changed value, running from initial entry through correction causes to
 * cancellation reasons.
 */
namespace PRIRONOR.Certificates.ACC.Models.OrphanData
{
    public enum ValueChangeReason
    {
        /// <summary>
        /// Init is the zero value, so an unset reason reads as Init.
        /// </summary>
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
        CancelInterrupted,
        CancelTechnicalSoftwareDeviceMalfunction,
        CancelIncorrectTestSetupParams,
        DataPointUpdateLimitExceeded, // For roundup to max as left time
        IncorrectTestConfiguration
    }
}
