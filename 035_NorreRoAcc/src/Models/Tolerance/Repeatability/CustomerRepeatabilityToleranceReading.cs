using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using TestLoad = NorreRo.Core.Models.TestLoad;

namespace NorreRo.Acc.Models.Tolerance.Repeatability
{
    /// <summary>
    /// A repeatability test judged by the limit the customer gives: the spread of the readings, or
    /// their standard deviation when the customer annex asks for a standard deviation assessment.
    /// </summary>
    public class CustomerRepeatabilityToleranceReading : ComplexToleranceReadingBase
    {
        public CustomerRepeatabilityToleranceReading(IAccCertificate certificate, TestLoad testLoad, int testPoint)
            : base(certificate, testLoad, testPoint)
        {
        }

        protected override double? JudgedDeviation() =>
            _certificate.CustomAnnexUseStandardDeviationAssessment ? StandardDeviation : MaximumDeviation;

        protected override ToleranceBase InitializeToleranceComponent(IAccCertificate certificate) =>
            TolepanceProvider.GetToleranceComponent(certificate, UpdateStandardDeviation, UpdateDeviations, JudgedDeviation, () => StandardDeviation,
                _testLoad, TestType.Repeatability, certificate.SelectedToleranceAnnex.HasFlag(ToleranceType.Customer), false, _testPoint);
    }
}
