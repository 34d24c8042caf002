using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicCalibrations.Aggregates
{
    /// <summary>
    /// The outcome of a package's dynamic tests on one lane and conveyor: not applicable until calculated.
    /// </summary>
    public abstract class DynamicCalibration : DomainAggregateRoot<CertificateTestId>
    {
        protected DynamicCalibration()
        {
        }

        protected DynamicCalibration(CertificateTestId id)
        {
            Id = id;
        }

        public TestResult Result { get; protected set; } = TestResult.NA;
    }
}
