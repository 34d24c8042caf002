/*
 * Describes one repeatability test with its identifier, title, source and the single point that
 * holds its readings and figures.
 */
using System;
using PRIRONOR.Certificates.EP.Storage.Models.Common;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    public class RepeatabilityTest
    {
        public Guid TestId { get; set; }
        public string Title { get; set; }
        public TestSource Source { get; set; }

        public RepeatabilityTestPoint Point { get; set; }
    }
}
