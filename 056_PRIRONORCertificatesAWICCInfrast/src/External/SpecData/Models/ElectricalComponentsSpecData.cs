/*
 * Records identifying details of the device's electrical parts: IPC, RTC, load cell, motor, VFD,
 * terminal, system control type and junction box. Nearly every entry is an optional string, so
 * version and serial values are kept as text exactly as supplied.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

[Serializable]
public class ElectricalComponentsSpecData
{
    public string? IpcManufacturer { get; set; }

    public string? IpcModel { get; set; }

    public string? IpcOperatingSystem { get; set; }

    public string? IpcOperationSystemRevision { get; set; }

    public string? IpcAppSoftVersion { get; set; }

    public string? RtcVersion { get; set; }

    /// <summary>
    /// The two RTC options are plain bools, unlike the strings around them, so an omitted option
    /// reads as false.
    /// </summary>
    public bool RtcIoExtension { get; set; }

    public bool RtcFimModule { get; set; }

    public string? RtcModel { get; set; }

    public string? RtcSerialNumber { get; set; }

    public string? LoadcellManufacturer { get; set; }

    public string? LoadcellModel { get; set; }

    public string? LoadcellType { get; set; }

    public string? LoadcellSerialNumber { get; set; }

    public string? LoadcellFirmwareVersion { get; set; }

    public string? MotorManufacturer { get; set; }

    public string? MotorModel { get; set; }

    public string? VFDManufacturer { get; set; }

    public string? VFDModel { get; set; }

    public string? TerminalManufacturer { get; set; }

    public string? TerminalModel { get; set; }

    public string? TerminalSoftwareVersion { get; set; }

    public string? TerminalSerialNo { get; set; }

    public string? TerminalAssetNumber { get; set; }

    public string? SystemControlType { get; set; }

    public string? JunctionBoxType { get; set; }
}
