/*
 * Describes one eccentricity test: its identifier, platform shape, load receptor position, source,
 * and the single test point that holds its readings.
 */
using System;
using PRIRONOR.Certificates.EP.Storage.Models.Common;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    public class EccentricityTest
    {
        public Guid TestId { get; set; }

        public PlatformShape Shape { get; set; }

        public Position LoadReceptor { get; set; }

        public TestSource Source { get; set; }

        public EccentricityTestPoint Point { get; set; }
    }
}
