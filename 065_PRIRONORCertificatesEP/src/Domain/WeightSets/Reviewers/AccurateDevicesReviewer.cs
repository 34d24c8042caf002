using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.EP.Opinions.WeightSets;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Domain.WeightSets.Reviewers
{
    /// <summary>
    /// Informs the user about the potential unreliability of the calibration if the least accurate weight class of the collection is lower than AX.
    /// </summary>
    /// <seealso cref="DeviceAccuracyReviewer" />
    public class AccurateDevicesReviewer : DeviceAccuracyReviewer
    {
        /// <summary>
        /// Applies when readability has 4 or more decimal places; only sets up to E2 or up to Ax
        /// pass without the opinion.
        /// </summary>
        public AccurateDevicesReviewer(IWeighingDeviceRepository deviceRepository)
            : base(deviceRepository, 4, WeightSetClass.E2, WeightSetClass.Astm1, new AccurateDevicesOpinion())
        { }
    }
}
