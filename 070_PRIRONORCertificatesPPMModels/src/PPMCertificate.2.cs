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
        SinglePoint = 2
    }

    /// <summary>
    /// Explicit values, so reordering members does not change stored data.
    /// </summary>
    public enum MaintenanceType
    {
        Basic = 0,
        Full = 1,
        Customize = 2
    }
}
