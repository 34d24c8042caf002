/*
 * One numbered test point with the load applied and the as-found and as-left readings, each
 * optional.
 */
namespace PRIRONOR.Certificates.BTR.Persistence.Models.Test
{
    using System;

    [Serializable]
    public class BasicTestPointStorage
    {
        public int PointNumber { get; set; }

        public TestLoadStorage? Load { get; set; }

        public TestReadingStorage? AsFound { get; set; }

        public TestReadingStorage? AsLeft { get; set; }
    }
}
