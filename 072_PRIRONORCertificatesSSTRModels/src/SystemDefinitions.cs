using System;

namespace PRIRONOR.Certificates.SSTR.Models
{
    /// <summary>
    /// System definition of a 4000TOC system: the M300 TOC transmitter and its TOC sensor.
    /// </summary>
    [Serializable]
    public class SystemDefinition4000TOC : SystemDefinitionBase
    {
        public string TOCSensorSerialNo { get; set; }
        public string M300TOCModelNo { get; set; }
        public string M300TOCSerialNo { get; set; }
        public string FirmwareVersion { get; set; }
        public string SoftwareVersion { get; set; }
        public string M300TOCMasterVersion { get; set; }
        public string M300TOCCommVersion { get; set; }
    }

    /// <summary>
    /// System definition of a 4000TOCe system: the M300 TOC transmitter and its TOCe sensor.
    /// </summary>
    [Serializable]
    public class SystemDefinition4000TOCe : SystemDefinitionBase
    {
        public string TOCSensorPartNo { get; set; }
        public string TOCSensorSerialNo { get; set; }
        public string TOCSensorId { get; set; }
        public string LocalReference { get; set; }
        public string M300TOCModelNo { get; set; }
        public string M300TOCSerialNo { get; set; }
        public string M300TOCId { get; set; }
        public string FirmwareVersion { get; set; }
        public string SoftwareVersion { get; set; }
        public string M300TOCMasterVersion { get; set; }
        public string M300TOCCommVersion { get; set; }
    }

    /// <summary>
    /// System definition of a portable 450TOC analyzer and its firmware and hardware versions.
    /// </summary>
    [Serializable]
    public class SystemDefinition450TOC : SystemDefinitionBase
    {
        public string TOCSensorSerialNo { get; set; }
        public string ControlFirmwareVersion { get; set; }
        public string CommFirmwareVersion { get; set; }
        public string PortableTOCAnalyzerID { get; set; }
        public string TOCFirmwareVersion { get; set; }
        public string TOCHardwareVersion { get; set; }
        public string DCSFirmwareVersion { get; set; }
        public string USBFirmwareVersion { get; set; }
    }

    /// <summary>
    /// System definition of a 5000TOCe system: the 770MAX transmitter and its TOCe sensor.
    /// </summary>
    [Serializable]
    public class SystemDefinition5000TOCe : SystemDefinitionBase
    {
        public string TOCSensorSerialNo { get; set; }
        public string ModelNo770MAX { get; set; }
        public string SerialNo770MAX { get; set; }
        public string MainProgram770MAX { get; set; }
        public string Measurements770MAX { get; set; }
        public string DisplayRev770MAX { get; set; }
        public string Options1_770MAX { get; set; }
        public string Options2_770MAX { get; set; }
        public string TOCRev { get; set; }
    }

    /// <summary>
    /// System definition of a 5000TOCi system: the TOCi sensor and its transmitter.
    /// </summary>
    [Serializable]
    public class SystemDefinition5000TOCi : SystemDefinitionBase
    {
        public string TOCSensorSerialNo { get; set; }
        public string TOCSensorPartNo { get; set; }
        public string TOCSensorSoftwareVersion { get; set; }
        public string TOCSensorHardwareVersion { get; set; }
        public string TOCSensorID { get; set; }
        public string TransmitterSerialNo { get; set; }
        public string TransmitterPartNo { get; set; }
        public string TransmitterSoftwareVersion { get; set; }
        public string TransmitterHardwareVersion { get; set; }
    }

    /// <summary>
    /// System definition of a 6000TOCi system: the TOCi sensor and its transmitter model.
    /// </summary>
    [Serializable]
    public class SystemDefinition6000TOCi : SystemDefinitionBase
    {
        public string TOCSensorSerialNo { get; set; }
        public string TOCSensorPartNo { get; set; }
        public string TOCSensorSoftwareVersion { get; set; }
        public string TOCSensorHardwareVersion { get; set; }
        public string TOCSensorID { get; set; }
        public string TransmitterModel { get; set; }
        public string TransmitterSerialNo { get; set; }
        public string TransmitterPartNo { get; set; }
        public string TransmitterSoftwareVersion { get; set; }
        public string TransmitterHardwareVersion { get; set; }
        public string LocalReference { get; set; }
    }
}
