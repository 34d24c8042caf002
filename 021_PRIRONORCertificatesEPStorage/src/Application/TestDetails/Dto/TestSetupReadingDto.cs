/*
 * Wraps one reading value taken during a test setup.
 */
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto
{
    public class TestSetupReadingDto
    {
        public Numeric Value { get; init; }
    }
}
