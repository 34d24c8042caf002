/*
 * Setups from any source other than Manual always pass. Manual setups need exactly 10 readings on
 * their point, and a null point counts as 0 readings and fails.
 */
using System;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Domain.Validators.Impl
{
    public class RepeatabilityTestSetupValidator : ITestSetupValidator<RepeatabilityTestSetupDto>
    {
        public bool TestIsValid(RepeatabilityTestSetupDto testSetup)
        {
            if (testSetup == null)
            {
                throw new ArgumentNullException(nameof(testSetup));
            }

            var repeatabilityReadings = testSetup.Point?.Readings.Count ?? 0;

            return testSetup.Source != TestSource.Manual
                   || repeatabilityReadings == 10;
        }
    }
}
