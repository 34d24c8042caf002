/*
 * Holds the chosen test methods: how indications are collected, whether a non-AWI control
 * instrument is used, and the lane and conveyor test loads, each wrapped in a Lockable.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods
{
    public sealed class TestMethodsDto
    {
        public Lockable<string> IndicationCollectMethod { get; internal set; }
        public Lockable<bool> UseNonAWIControlInstrument { get; internal set; }
        /// <summary>
        /// The loads are nullable, so a null passed to the constructor is kept as a Lockable
        /// holding null rather than a number.
        /// </summary>
        public Lockable<int?> LaneTestLoad { get; internal set; }
        public Lockable<int?> ConveyorTestLoad { get; internal set; }

        public TestMethodsDto(string indicationCollectMethod, bool useNonAWIControlInstrument, int? laneTestLoad, int? conveyorTestLoad)
        {
            IndicationCollectMethod = new Lockable<string>(indicationCollectMethod);
            UseNonAWIControlInstrument = new Lockable<bool>(useNonAWIControlInstrument);
            LaneTestLoad = new Lockable<int?>(laneTestLoad);
            ConveyorTestLoad = new Lockable<int?>(conveyorTestLoad);
        }

        public TestMethodsDto()
        {
        }
    }
}
