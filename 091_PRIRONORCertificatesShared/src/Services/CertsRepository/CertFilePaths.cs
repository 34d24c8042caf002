/*
 * Groups the paths of a certificate's data file, transformed data file and report file.
 */
#pragma warning disable 1591

namespace PRIRONOR.Certificates.Shared.Services.CertsRepository
{
    public record CertFilePaths
    {
        public string DataFilePath { get; init; }
        public string TransformedDataFilePath { get; init; }
        public string ReportFilePath { get; init; }
    }
}
