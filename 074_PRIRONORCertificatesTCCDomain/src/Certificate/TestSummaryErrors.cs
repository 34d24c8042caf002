using PRIRONOR.Certificates.DDD.Core.Application.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation.Fluent;

namespace PRIRONOR.Certificates.TCC.Domain.Certificate
{
    /// <summary>
    /// Each call builds a new error. The code is the method name through nameof, so renaming a
    /// method changes the code callers may match on. All errors have Error severity and null first
    /// and fourth arguments.
    /// </summary>
    public static class TestSummaryErrors
    {
        /// <summary>
        /// Error returned when as found and as left certification date or return date
        /// are not set 
        /// </summary>
        public static ValidationError CertificateDatesCannotBeEmpty()
        {
            // Differs from AsFoundOrAsLeftCertificationDateIsRequired, which is for when neither
            // date is set.
            return ValidationError.Create(null, "Certificate dates cannot be empty.",
                nameof(CertificateDatesCannotBeEmpty), null, ErrorSeverity.Error);
        }

        /// <summary>
        /// Error, returned when test collection is empty 
        /// </summary>
        public static ValidationError TestCollectionCannotBeEmpty()
        {
            return ValidationError.Create(null, "Test collection cannot be empty.",
                nameof(TestCollectionCannotBeEmpty), null, ErrorSeverity.Error);
        }

        /// <summary>
        /// Error, returned when neither as found or as left are set
        /// </summary>
        public static ValidationError AsFoundOrAsLeftCertificationDateIsRequired()
        {
            return ValidationError.Create(null, "Either As Found or As Left must have a certification date.",
                nameof(AsFoundOrAsLeftCertificationDateIsRequired), null, ErrorSeverity.Error);
        }

        /// <summary>
        /// Error returned when aggregate receives unfinished tests 
        /// </summary>
        public static ValidationError SomeTestsAreNotFinished()
        {
            return ValidationError.Create(null, "Cannot create test summary. Some tests are not finished.",
                nameof(SomeTestsAreNotFinished), null, ErrorSeverity.Error);
        }

        /// <summary>
        /// Error returned when all the tests are not of same component type and ID
        /// </summary>
        public static ValidationError TestsMustBeOfSameComponentTypeAndId()
        {
            return ValidationError.Create(null, "Tests must be of same component type and Id.",
                nameof(TestsMustBeOfSameComponentTypeAndId), null, ErrorSeverity.Error);
        }
    }
}
