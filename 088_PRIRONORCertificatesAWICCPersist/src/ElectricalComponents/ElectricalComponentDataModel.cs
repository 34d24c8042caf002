/*
 * A flat record that identifies the installed electrical components: IPC, RTC, load cell, motor,
 * VFD, terminal, system control type and junction box. Every member is a string except two RTC
 * option flags.
 */
namespace PRIRONOR.Certificates.AWICC.Persistence.Models.ElectricalComponents
{
    public class ElectricalComponentDataModel
    {
        public string IpcManufacturer { get; set; }
        public string IpcModel { get; set; }
        public string IpcOperatingSystem { get; set; }
        /// <summary>
        /// The operating system revision is kept apart from the operating system name above.
        /// </summary>
        public string IpcOperationSystemRevision { get; set; }
        public string IpcAppSoftVersion { get; set; }
        public string RtcVersion { get; set; }
        /// <summary>
        /// The two Rtc booleans record whether an option is present; every other member is free
        /// text with no format checks.
        /// </summary>
        public bool RtcIoExtension { get; set; }
        public bool RtcFimModule { get; set; }
        public string RtcModel { get; set; }
        public string RtcSerialNumber { get; set; }
        public string LoadcellManufacturer { get; set; }
        public string LoadcellModel { get; set; }
        public string LoadcellType { get; set; }
        public string LoadcellSerialNumber { get; set; }
        public string LoadcellFirmwareVersion { get; set; }
        public string MotorManufacturer { get; set; }
        public string MotorModel { get; set; }
        public string VFDManufacturer { get; set; }
        public string VFDModel { get; set; }
        public string TerminalManufacturer { get; set; }
        public string TerminalModel { get; set; }
        public string TerminalSoftwareVersion { get; set; }
        public string TerminalSerialNo { get; set; }
        public string TerminalAssetNumber { get; set; }
        public string SystemControlType { get; set; }
        public string JunctionBoxType { get; set; }
    }
}
