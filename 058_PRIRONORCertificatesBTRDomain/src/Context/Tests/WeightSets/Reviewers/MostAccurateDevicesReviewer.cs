/*
 * Applies DeviceAccuracyReviewer to devices whose finest readability has 6 or more decimal places.
 * It uses M3 as the OIML limit and F1 as the ASTM limit, and returns MostAccurateDevicesOpinion on
 * failure.
 */
using PRIRONOR.Certificates.BTR.Domain.Repositories;

using PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Opinions.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.BTR.Domain.Context.Tests.WeightSets.Reviewers
{
    public class MostAccurateDevicesReviewer
        : DeviceAccuracyReviewer
    {
        public MostAccurateDevicesReviewer(
            IWeighingDevicesRepository deviceRepository, Services.IDeviceIdProvider idProvider
        ) : base(deviceRepository, idProvider, 6, WeightSetClass.M3, WeightSetClass.F1, new MostAccurateDevicesOpinion())
        {
        }
    }
}
