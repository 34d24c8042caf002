/*
 * One row of the devices overview: the device's id, model, manufacturer and serial number, its
 * test state and test source, and whether the test may be abandoned.
 */
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;

namespace PRIRONOR.Certificates.BTR.Application.ProgressSummary.Models
{
  public record DeviceTestPreviewDto
  {
    public DeviceId DeviceId { get; init; }
    public TestState State { get; init; }
    public TestSource Source { get; init; }
    public string ModelName { get; init; }
    public string Manufacturer { get; init; }
    public string SerialNumber { get; init; }
    public bool Abandonable { get; set; }
  }
}
