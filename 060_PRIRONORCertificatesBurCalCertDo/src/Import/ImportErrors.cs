/*
 * Factory methods for the validation errors of the import feature. Each call returns a new
 * ValidationError built from three values: null in the first argument, a readable message, and the
 * method's own name as the third argument, taken through nameof. The aggregate and the
 * specification in this feature use these methods.
 */
namespace PRIRONOR.Certificates.BurCalCert.Domain.Import
{
    using DDD.Core.Domain.Validation;

    public static class ImportErrors
    {
        /// <summary>
        /// The given id is placed between quotes in the message as it is, so a null id gives empty
        /// quotes.
        /// </summary>
        public static ValidationError CertificateNotFound(string certificateId)
        {
            return ValidationError.Error(
                null,
                "Certificate '" + certificateId + "' not found",
                nameof(CertificateNotFound));
        }

        public static ValidationError CertificateIdIsEmpty()
        {
            return ValidationError.Error(
                null,
                "Certificate id cannot be empty",
                nameof(CertificateIdIsEmpty));
        }

        public static ValidationError CertificateHasErrorOpinions(string certificateId)
        {
            return ValidationError.Error(
                null,
                "Certificate '" + certificateId + "' has error opinions",
                nameof(CertificateHasErrorOpinions));
        }

        public static ValidationError ReferenceBuretteIdIsNotValid()
        {
            return ValidationError.Error(
                null,
                "Reference burette id is invalid",
                nameof(ReferenceBuretteIdIsNotValid));
        }

        /// <summary>
        /// UpdateImportSpecification returns this error when import is allowed but no certificate
        /// id is given.
        /// </summary>
        public static ValidationError CertificateIsRequired()
        {
            return ValidationError.Error(
                null,
                "Certificate is required",
                nameof(CertificateIsRequired));
        }

        /// <summary>
        /// ImportAggregate.ValidateSecondaryDevices returns this error when the device list does
        /// not hold exactly two ids.
        /// </summary>
        public static ValidationError SecondaryDevicesAreMissing()
        {
            return ValidationError.Error(
                null,
                "Secondary devices are missing",
                nameof(SecondaryDevicesAreMissing));
        }
    }
}
