/*
 * Immutable record of certificate candidate data whose init-only properties are set once, through
 * an object initializer; any property left unset stays null.
 */
using PRIRONOR.Certificates.Common.ArmService;

namespace NorreRo.Engine.Application.Commands;

public record CreateCertificateCandidate
{
    public string CertificateId { get; init; }

    public string CertificateCode { get; init; }

    public string AssignmentContactData { get; init; }

    public string ServiceProvider { get; init; }

    public string ServiceOrder { get; init; }

    /// <summary>
    /// Device comes from the imported ArmService namespace.
    /// </summary>
    public Device ArmDevice { get; init; }
}
