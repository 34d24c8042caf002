using System.Collections.Generic;
using System.Collections.ObjectModel;

using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Indications;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests.DynamicTests;
using PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests.StaticTests;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests
{
    /// <summary>
    /// Groups the audit logs of every test run by test kind; each sequence is null until assigned
    /// and may hold several runs.
    /// </summary>
    public class TestExecution
    {
        /// <summary>
        /// Dynamic test logs; each run carries its own setup with stage, lane, conveyor and
        /// article.
        /// </summary>
        public IEnumerable<DynamicEccentricityTestAudit> DynamicEccentricity { get; set; }
        public IEnumerable<DynamicRepeatabilityTestAudit> DynamicRepeatability { get; set; }
        public IEnumerable<DynamicReproducibilityTestAudit> DynamicReproducibility { get; set; }

        /// <summary>
        /// Static test logs; their setups have stage, lane and conveyor but no article.
        /// </summary>
        public IEnumerable<StaticRepeatabilityTestAudit> StaticRepeatability { get; set; }
        public IEnumerable<StaticEccentricityTestAudit> StaticEccentricity { get; set; }

        /// <summary>
        /// Test load calibration and SEOI logs; the SEOI items come from the StaticTests namespace.
        /// </summary>
        public IEnumerable<TestLoadCalibrationAudit> TestLoadCalibration { get; set; }
        public IEnumerable<SEOITestAudit> SEOI { get; set; }
    }

    /// <summary>
    /// The logged operator readings for test load calibration.
    /// </summary>
    public class TestLoadCalibrationAudit
    {
        /// <summary>
        /// The setup used during the test load calibration.
        /// </summary>
        public BaseArticleSetupAudit Setup { get; set; }

        /// <summary>
        /// The collected weight observations during the test load calibration.
        /// </summary>
        public Collection<IndicationAuditItem> Readings { get; } = new Collection<IndicationAuditItem>();
    }
}

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests.StaticTests
{
    /// <summary>
    /// SEOI test run result log.
    /// </summary>
    public class SEOITestAudit
    {
        /// <summary>
        /// The setup used during the SEOI test.
        /// </summary>
        public BaseTestSetupAudit Setup { get; set; }

        /// <summary>
        /// The test logged observed values by the operator.
        /// </summary>
        public Collection<IndicationAuditItem> Readings { get; } = new Collection<IndicationAuditItem>();
    }

    /// <summary>
    /// Static eccentricity test run result log.
    /// </summary>
    public class StaticEccentricityTestAudit
    {
        /// <summary>
        /// Setup for the run; the base setup type is enough here because static eccentricity has no
        /// options of its own.
        /// </summary>
        public BaseTestSetupAudit Setup { get; set; }
        /// <summary>
        /// Read-only property; readings are added to this collection, which is never replaced.
        /// </summary>
        public Collection<IndicationAuditItem> Readings { get; } = new Collection<IndicationAuditItem>();
    }

    /// <summary>
    /// Static repeatability test run result log.
    /// </summary>
    public class StaticRepeatabilityTestAudit
    {
        /// <summary>
        /// The options used for the test.
        /// </summary>
        public StaticRepeatabilityTestSetupAudit Setup { get; set; }

        /// <summary>
        /// All the logged indications.
        /// </summary>
        public Collection<IndicationAuditItem> Readings { get; } = new Collection<IndicationAuditItem>();
    }

    /// <summary>
    /// Extends base test setup for additional static repeatability options.
    /// </summary>
    public class StaticRepeatabilityTestSetupAudit : BaseTestSetupAudit
    {
        /// <summary>
        /// The range number chosen.
        /// </summary>
        public int RangeNo { get; set; }
    }
}

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Audit.Tests.DynamicTests
{
    /// <summary>
    /// Logged log from the dynamic eccentricity test.
    /// </summary>
    public class DynamicEccentricityTestAudit
    {
        /// <summary>
        /// Options used for the test.
        /// </summary>
        public DynamicTestSetupAudit Setup { get; set; }

        /// <summary>
        /// All the logged entries for the default weighing direction.
        /// </summary>
        public Collection<IndicationAuditItem> LeftReadings { get; } = new Collection<IndicationAuditItem>();

        /// <summary>
        /// All the logged entries for the alternative weighing direction.
        /// </summary>
        public Collection<IndicationAuditItem> RightReadings { get; } = new Collection<IndicationAuditItem>();
    }

    /// <summary>
    /// The result obtained during the dynamic eccentricity test.
    /// </summary>
    public class DynamicEccentricityTestResult
    {
        /// <summary>
        /// The mean value. (avg(a))
        /// </summary>
        public decimal Mean { get; set; }

        /// <summary>
        /// The sample standard deviation. (σ = √(Σ(xi - avg(a))² / (n - 1)))
        /// </summary>
        public decimal StandardDeviation { get; set; }

        /// <summary>
        /// The systematic error for the reading. (e0(Bi))
        /// </summary>
        public decimal SystematicError { get; set; }

        /// <summary>
        /// The uncertainty of the systematic error of the reading. (U(e0(Bi)))
        /// </summary>
        public decimal UncertaintyOfSystematicError { get; set; }

        /// <summary>
        /// The speed of the conveyor during the test.
        /// </summary>
        public decimal? BeltSpeedDeviation { get; set; }

        /// <summary>
        /// The recommended correction factor. (e0(Bi))
        /// </summary>
        public decimal RecommendedCorrectionFactor { get; set; }

        /// <summary>
        /// The outcome of the test for the range being tested.
        /// </summary>
        public string Result { get; set; }
    }

    /// <summary>
    /// Logged data during the dynamic repeatability test.
    /// </summary>
    public class DynamicRepeatabilityTestAudit
    {
        /// <summary>
        /// The options used for the test.
        /// </summary>
        public DynamicTestSetupAudit Setup { get; set; }

        /// <summary>
        /// All the logged indications.
        /// </summary>
        public Collection<IndicationAuditItem> Readings { get; } = new Collection<IndicationAuditItem>();
    }

    /// <summary>
    /// The result obtained during the dynamic repeatability test.
    /// </summary>
    public class DynamicRepeatabilityTestResult
    {
        /// <summary>
        /// The mean value.
        /// </summary>
        public decimal Mean { get; set; }

        /// <summary>
        /// The standard deviation.
        /// </summary>
        public decimal StandardDeviation { get; set; }

        /// <summary>
        /// The systematic error.
        /// </summary>
        public decimal SystematicError { get; set; }

        /// <summary>
        /// The speed of the conveyor during the test.
        /// </summary>
        public decimal? BeltSpeedDeviation { get; set; }

        /// <summary>
        /// The recommended correction factor on a per range basis.
        /// </summary>
        public decimal RecommendedCorrectionFactor { get; set; }

        /// <summary>
        /// The outcome of the test.
        /// </summary>
        public string Result { get; set; }
    }

    /// <summary>
    /// All the logged data during the dynamic reproducibility test.
    /// </summary>
    public class DynamicReproducibilityTestAudit
    {
        /// <summary>
        /// The options used for the run.
        /// </summary>
        public DynamicReproducibilitySetup Setup { get; set; }

        /// <summary>
        /// All the logged indications by the operator.
        /// </summary>
        public Collection<IndicationAuditItem> Readings { get; } = new Collection<IndicationAuditItem>();
    }

    /// <summary>
    /// Options used during the run for the dynamic reproducibility test.
    /// </summary>
    public class DynamicReproducibilitySetup : DynamicTestSetupAudit
    {
        /// <summary>
        /// The # of times the weight was passed across the scale.
        /// </summary>
        public int NumberOfRepeatedWeighings { get; set; }
    }

    /// <summary>
    /// Spread statistics of the repeated weighings; Span is expected to equal MaxIndication minus
    /// MinIndication, for example 502.4 - 499.8 = 2.6.
    /// </summary>
    public class DynamicReproducibilityTestResult
    {
        /// <summary>
        /// The maximum indication.
        /// </summary>
        public decimal MaxIndication { get; set; }

        /// <summary>
        /// The minimum indication.
        /// </summary>
        public decimal MinIndication { get; set; }

        /// <summary>
        /// The spread of the indication.
        /// </summary>
        public decimal Span { get; set; }

        /// <summary>
        /// The recommended correction factors.
        /// </summary>
        public decimal RecommendedCorrectionFactor { get; set; }
    }
}
