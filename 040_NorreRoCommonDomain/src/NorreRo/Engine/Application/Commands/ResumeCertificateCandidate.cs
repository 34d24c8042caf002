/*
 * Data record grouping an arm service device with certificate and assignment strings, presumably
 * the inputs for resuming a certificate candidate.
 */
using PRIRONOR.Certificates.Common.ArmService;

namespace NorreRo.Engine.Application.Commands;

public record ResumeCertificateCandidate
{
    public ResumeCertificateCandidate()
    {
    }

    Device _armDevice;
    /// <summary>
    /// Unlike the init-only properties, this one can still be set after construction, and record
    /// equality includes its backing field.
    /// </summary>
    public Device ArmDevice
    {
        get => _armDevice;
        set => _armDevice = value;
    }
    
    public string CertificateId { get; init; }

    public string CertificateCode { get; init; }

    public string CertificatePath { get; init; }

    public string ServiceProvider { get; init; }

    public string ServiceOrder { get; init; }

    public string AssignmentContactData { get; init; }
}
