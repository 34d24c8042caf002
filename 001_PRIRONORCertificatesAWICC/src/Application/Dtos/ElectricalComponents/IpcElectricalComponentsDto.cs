/*
 * Describes the IPC: maker, model, serial number, operating system, its revision and the
 * application software version. ElectricalComponentsMapper copies each field unchanged.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Dtos.ElectricalComponents
{
    public class IpcElectricalComponentsDto
    {
        public string Manufacturer         { get; set; }
        public string Model                { get; set; }
        public string SerialNumber         { get; set; }
        public string OperatingSystem      { get; set; }
        public string OsRevision           { get; set; }
        public string AppSoftwareVersion   { get; set; }
    }
}
