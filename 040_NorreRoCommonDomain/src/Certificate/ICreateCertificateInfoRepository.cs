namespace NorreRo.Common.Domain.Certificate;

/// <summary>
/// The device and certificate code that the current certificate was created for.
/// </summary>
public interface ICreateCertificateInfoRepository
{
    long? DeviceId { get; }

    string CertificateCode { get; }
}
