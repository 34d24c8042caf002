/*
 * Positional record pairing a certificate code with a device id that may be null.
 */
namespace NorreRo.Common.Domain.Certificate;

public record CreateCertificateInfo(long? DeviceId, string CertificateCode);
