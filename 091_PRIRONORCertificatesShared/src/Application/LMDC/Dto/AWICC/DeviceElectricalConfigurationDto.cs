/*
 * Describes a device's electrical setup as a tree of plain mutable classes. A wrapper holds
 * ConfigurationOptions, which carries the device manufacturer, model and serial number, plus one
 * nested object each for the industrial PC, real-time controller, motor, load cell and junction
 * box. No member is validated, so any string or nested object may be null.
 */
using System;

namespace PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC
{
    public sealed class DeviceElectricalConfigurationDto
    {
        /// <summary>
        /// The wrapper has only this property, so every setting is reached through Configuration
        /// first.
        /// </summary>
        public ConfigurationOptions Configuration { get; set; }
    }

    public sealed class ConfigurationOptions
    {
        public string DeviceManufacturer { get; set; }
        public string DeviceModel { get; set; }
        public string DeviceSerialNo { get; set; }
        public IndustrialPCConfiguration IndustrialPc { get; set; }
        public RealTimeControllerConfiguration RealTimeController { get; set; }
        public MotorConfiguration Motor { get; set; }
        public LoadCell LoadCell { get; set; }
        public JunctionBox JunctionBox { get; set; }
    }

    public sealed class IndustrialPCConfiguration
    {
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string OperatingSystem { get; set; }
        public string OperatingSystemRevision { get; set; }
        public string ApplicationSoftwareVersion { get; set; }
    }

    public sealed class RealTimeControllerConfiguration
    {
        public string Model { get; set; }
        public string VersionRevision { get; set; }
        public string IOExtension { get; set; }
        public string FIMModule { get; set; }
    }

    public sealed class MotorConfiguration
    {
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string VFDManufacturer { get; set; }
        public string VFDModel { get; set; }
    }

    public sealed class LoadCell
    {
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string Type { get; set; }
    }

    public sealed class JunctionBox
    {
        /// <summary>
        /// The junction box carries only a type string, with no manufacturer or model as the other
        /// components have.
        /// </summary>
        public string Type { get; set; }
    }
}
