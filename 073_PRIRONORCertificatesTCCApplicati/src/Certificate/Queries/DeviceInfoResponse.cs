/*
 * Immutable result carrying a device's serial number, model and a flag for whether it is
 * displayed.
 */
namespace PRIRONOR.Certificates.TCC.Application.Certificate.Queries;

public record DeviceInfoResponse(string SerialNumber, string Model, bool IsDisplayed);
