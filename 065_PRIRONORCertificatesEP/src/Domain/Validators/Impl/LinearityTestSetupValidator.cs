/*
 * Setups from any source other than Manual always pass. Manual setups need between 2 and 10 points
 * inclusive, and a null point list counts as 0 and fails.
 */
using System;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Validators.Impl
{
    public class LinearityTestSetupValidator : ITestSetupValidator<LinearityTestSetupDto>
    {
        public bool TestIsValid(LinearityTestSetupDto testSetup)
        {
            if (testSetup == null)
            {
                throw new ArgumentNullException(nameof(testSetup));
            }

            var pointsCount = testSetup.Points?.Count ?? 0;

            return testSetup.Source != TestSource.Manual
                   || (pointsCount >= 2
                   && pointsCount <= 10);
        }
    }
}
