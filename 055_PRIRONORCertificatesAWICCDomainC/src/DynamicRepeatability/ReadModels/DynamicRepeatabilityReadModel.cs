/*
 * Record that groups the setup, execution, results and test id read models of one test, plus a
 * completion flag; each part is nullable, so any of them may be absent.
 */
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ReadModels;
using System.Runtime;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels
{
    public record DynamicRepeatabilityReadModel
    {
        public DynamicRepeatabilityTestSetupReadModel? Setup { get; set; }

        public DynamicRepeatabilityTestExecutionReadModel? Execution { get; set; }

        public DynamicRepeatabilityTestResultReadModel? Results { get; set; }

        public CertificateTestIdReadModel? TestId { get; set; }

        public bool Completed { get; set; }
    }
}
