// Stand-in for the PRIRONOR.TD.Contracts library (device data contracts), not served by any
// registry: one weighing range of a device as the device registry describes it.
namespace PRIRONOR.TD.Contracts.Devices
{
    public class Range
    {
        public decimal Capacity { get; set; }

        /// <summary>The scale division d.</summary>
        public decimal D { get; set; }

        /// <summary>The verification scale interval e.</summary>
        public decimal E { get; set; }
    }
}
