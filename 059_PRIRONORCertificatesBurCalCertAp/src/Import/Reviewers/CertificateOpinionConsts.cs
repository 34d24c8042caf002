/*
 * Defines the integer codes one through six that tag distinct certificate import review outcomes.
 * The values are all different, so each code identifies exactly one outcome.
 */
namespace PRIRONOR.Certificates.BurCalCert.Application.Import.Reviewers
{
    public static class CertificateOpinionConsts
    {
        public const int CertificateDataMissingCode = 1;

        public const int CertificateCustomerDoesNotMatchCode = 2;

        public const int CertificateBuretteVolumeDoesNotMatchCode = 3;

        public const int CertificateSecondaryDevicesDoNotMatchCode = 4;

        public const int CertificateIsNotFinishedCode = 5;

        public const int CertificateReferenceBuretteIsMissingCode = 6;
    }
}
