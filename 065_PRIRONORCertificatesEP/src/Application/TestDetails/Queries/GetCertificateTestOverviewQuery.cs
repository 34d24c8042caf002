/*
 * Defines a MediatR request that carries a certificate stage, and the overview of repeatability
 * and accuracy tests it is answered with. The repeatability and accuracy sections are nullable.
 * Each accuracy section holds at most one eccentricity, one linearity and one sensitivity entry,
 * and each of those is also nullable.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Domain.TestLoadData;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.EP.Application.TestDetails.Queries
{
    public class GetCertificateTestOverviewQuery : IRequest<EpCertificateTestOverview>
    {
        public CertificateStage Stage { get; init; }
    }

    public class EpCertificateTestOverview
    {
        public RepeatabilityTestsOverview? Repeatability { get; init; }
        public AccuracyTestsOverview? Accuracy { get; init; }
        public bool TestsFinished { get; init; }
    }

    public class RepeatabilityTestsOverview
    {
        public bool CanAddTest { get; init; }
        /// <summary>
        /// Getter-only and initialised to an empty list, so entries are added to it rather than the
        /// collection being replaced.
        /// </summary>
        public ICollection<RepeatabilityTestInfo> RepeatabilityTests { get; } = new List<RepeatabilityTestInfo>();
    }

    public class RepeatabilityTestInfo
    {
        public TestId Id { get; init; }
        /// <summary>
        /// Unlike the other members, State has a public setter, so it can be changed after the
        /// object is built.
        /// </summary>
        public TestState State { get; set; }
        public TestSource Source { get; init; }
        public Numeric? TestLoad { get; init; }
        public Numeric? Tare { get; init; }
        public string? Name { get; init; }
        public bool Cloneable { get; init; }
        /// <summary>
        /// The test is recorded (not only set up), so it opens without being set up first.
        /// </summary>
        public bool Created { get; init; }
    }

    public class AccuracyTestsOverview
    {
        public AccuracyTestOverview? Eccentricity { get; init; }
        public AccuracyTestOverview? Linearity { get; init; }
        public AccuracyTestOverview? Sensitivity { get; init; }
    }

    public class AccuracyTestOverview
    {
        public TestId Id { get; init; }
        public TestState State { get; init; }
        public TestSource Source { get; init; }
    }
}
