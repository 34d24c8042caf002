/*
 * Immutable record that wraps a FileVersionInfo and is built positionally.
 */
using System.Diagnostics;

namespace PRIRONOR.Certificates.Shared.Types
{
    public record MiracalVersion(FileVersionInfo Info);
}
