/*
 * Groups building, floor and room strings into one record; two locations are equal only when all
 * three strings match.
 */
namespace PRIRONOR.Certificates.TCC.Domain.Certificate.SpecData;

public record DeviceLocationReadModel(string Building, string Floor, string Room);
