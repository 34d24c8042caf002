using PRIRONOR.Certificates.DDD.Core.Opinions;
using PRIRONOR.Certificates.EP.Opinions.WeightSets;
using PRIRONOR.Certificates.EP.Repositories;
using PRIRONOR.Certificates.Shared.Domain.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Domain.WeightSets.Reviewers
{
    /// <summary>
    /// Informs the user about the potential unreliability of the calibration if the most accurate weight class of the collection is lower than X.
    /// </summary>
    /// <seealso cref="DeviceAccuracyReviewer" />
    public class MostAccurateDevicesReviewer : DeviceAccuracyReviewer
    {
        /// <summary>
        /// Applies when readability has 6 or more decimal places; only sets up to E1 or up to X
        /// pass without the opinion.
        /// </summary>
        public MostAccurateDevicesReviewer(IWeighingDeviceRepository deviceRepository)
            : base(deviceRepository, 6, WeightSetClass.E1, WeightSetClass.Astm0, new MostAccurateDevicesOpinion())
        { }
    }
}
