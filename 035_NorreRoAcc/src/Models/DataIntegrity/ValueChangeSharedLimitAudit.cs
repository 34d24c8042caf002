using NorreRo.Acc.ViewModels;
using NorreRo.Core.Models.DataIntegrity.AuditRules;
using PRIRONOR.Certificates.ACC.Models;

namespace NorreRo.Acc.Models.DataIntegrity
{
    /// <summary>
    /// The ACC readings of one kind of test may be changed at most five times together (the limit
    /// the attempt limitation dialog tells the technician); each change is audited against the
    /// reading's last accepted value and range.
    /// </summary>
    internal class ValueChangeSharedLimitAudit<T> : ValueChangeSharedLimitAudit<T, IAccCertificate>
        where T : AccBaseTestViewModel
    {
        public const int DataPointUpdateLimit = 5;

        public ValueChangeSharedLimitAudit(AccWeighingReadingViewModel<T> readingVm)
            : base(readingVm, DataPointUpdateLimit)
        {
            _auditedReadingProvider = () => new AuditedReading<T, IAccCertificate>(readingVm.Reading, readingVm.GetRangeOffset());
        }
    }
}
