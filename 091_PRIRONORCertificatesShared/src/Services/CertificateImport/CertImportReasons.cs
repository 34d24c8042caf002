namespace PRIRONOR.Certificates.Shared.Services.CertificateImport
{
    /// <summary>
    /// Why a certificate cannot be imported: the code a <see cref="CertImportSummaryOpinion"/> carries.
    /// </summary>
    public enum CertImportReasons
    {
        CERT_DATA_MISSING = 1,
        WRONG_CERT_FILE,
        NO_VALID_TESTS,
        WRONG_WeightSETS
    }
}
