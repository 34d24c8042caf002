using PRIRONOR.Certificates.Shared.Application.Repeatability.Events;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Storage.Application.Repeatability
{
    /// <summary>
    ///     Decorator for EP Repeatability type.
    /// </summary>
    /// <param name="PointId"> Repeatability unique identifier. </param>
    /// <param name="TestLoadLocked"> Test Load Locked indicator. </param>
    /// <param name="TareLocked"> Tare Locked indicator. </param>
    /// <param name="SmallestNetWeightLocked"> Smallest Net Weight Locked indicator. </param>
    /// <param name="TitleLocked"> Title Locked indicator. </param>
    public record EpRepeatabilityTestPointSetupLocked(TestPointId PointId, bool TestLoadLocked, bool TareLocked, bool SmallestNetWeightLocked, bool TitleLocked) :
        RepeatabilityPointTestSetupLockedEvent(PointId)
    {
        /// <summary>
        ///     Test Load Locked indicator.
        /// </summary>
        public bool TestLoadLocked { get; init; } = TestLoadLocked;

        /// <summary>
        ///     Tare Locked indicator.
        /// </summary>
        public bool TareLocked { get; init; } = TareLocked;

        /// <summary>
        ///     Smallest Net Weight Locked indicator.
        /// </summary>
        public bool SmallestNetWeightLocked { get; init; } = SmallestNetWeightLocked;

        /// <summary>
        ///     Title Locked indicator.
        /// </summary>
        public bool TitleLocked { get; init; } = TitleLocked;
    }
}
