/*
 * Accepts an imported linearity test only when the base rules pass and it has between 2 and 10
 * points inclusive, so 1 or 11 points fail. When the certificate records decreasing measurements,
 * none of its points may be decreasing.
 */
using System.Linq;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Services.AccImport.Impl.Validation
{
    internal class LinearityTestImportValidator : AccTestImportValidator<DataXml.LinearityLinTest>
    {
        public override bool Validate(DataXml.LinearityLinTest importedTest, DataXml.AccTests accTestsStructure,
            CertificateStage stage)
        {            
            // Common AccTest validation
            if (!base.Validate(importedTest, accTestsStructure, stage))
            {
                return false;
            }

            // There must be from 2-10 points
            if (importedTest.Points.Length < 2 || importedTest.Points.Length > 10)
            {
                return false;
            }

            // Without the DecreasingMeasurements flag, decreasing points are allowed.
            if (accTestsStructure.Linearity.DecreasingMeasurements)
            {
                // Check none of the points is decreasing
                return !importedTest.Points.Any(x => x.IsDecreasing);
            }

            return true;
        }
    }
}
