using System.IO;

namespace PRIRONOR.Certificates.Shared.Infrastructure
{
    /// <summary>
    /// A certificate context stored in a file.
    /// </summary>
    public interface IFileCertificateContext : ICertificateContext
    {
        /// <summary>Current certificate file information (full path to file, file name without extension and full file name).</summary>
        FileInfo CertificateFileInfo { get; }
    }
}
