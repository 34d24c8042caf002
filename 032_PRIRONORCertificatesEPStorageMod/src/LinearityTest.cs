/*
 * Describes a linearity test: its identifier and source are fixed at initialization, and it holds
 * an overall result and its points, which start empty.
 */
using System;
using System.Collections.ObjectModel;
using PRIRONOR.Certificates.EP.Storage.Models.Common;

namespace PRIRONOR.Certificates.EP.Storage.Models
{
    [Serializable]
    public class LinearityTest
    {
        public Guid TestId { get; init; }
        public TestResult Result { get; set; }
        public TestSource Source { get; init; }
        public Collection<LinearityTestPoint> Points { get; set; } = new();
    }
}
