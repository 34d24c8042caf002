using Castle.Core;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationData;
using PRIRONOR.Certificates.PPM.Models.Contracts;
using PRIRONOR.TypeMapping;

namespace PRIRONOR.Certificates.PPM.Models
{
    /// <summary>
    /// The explicit numeric values keep stored values stable if members are reordered.
    /// </summary>
    public enum CalibrationType
    {
        Standard = 0,
        Extended = 1,
        SinglePoint = 2,
        // The one- and two-factor calibrations the TOC screens enable their factors by (three factors otherwise).
        OneFactor = 3,
        TwoFactors = 4,
        One_Factor = OneFactor,
        Two_Factor = TwoFactors
    }

    /// <summary>
    /// Explicit values, so reordering members does not change stored data.
    /// </summary>
    public enum MaintenanceType
    {
        Basic = 0,
        Full = 1,
        Customize = 2,
        // The maintenance types the calibration screens of another version name (each hides or shows its screen);
        // none of them stands for Basic, Full or Customize.
        None = 3,
        Calibration = 4,
        Factory = 5,
        PPM = 6,
        PpmAm = 7,
        FINAL_CHECKOUT = 8,
        Trim = 9,
        MinorMaintenance = 10,
        CoefTest = 11,
        NoAdjust = 12,
        Validation = 13,
        NA = 14,
        Release = 15
    }
}
