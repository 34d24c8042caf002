/*
 * Five independent flags describing how a device's test was run. All default to false.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.Test
{
    using System;

    [Serializable]
    public class TestConditionsStorage
    {
        public Boolean SkipAsFound { get; set; }
        public Boolean SkipAsLeft { get; set; }
        public Boolean MalfunctioningDevice { get; set; }
        public Boolean AdjustmentsMade { get; set; }
        public Boolean UsePercentError { get; set; }
    }
}
