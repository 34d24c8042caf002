// Stand-in for the PRIRONOR.LARS.Contracts library, not served by any registry: the XML
// configuration files of an automatic weighing instrument (electrical configuration and test
// loads), with the fields the program maps.
using System.Collections.ObjectModel;

namespace PRIRONOR.LARS.Contracts.DataContracts.DirectConnect
{
    public class AWIDeviceConfigElectrical
    {
        public ElectricalConfigurationOptions ElectricalConfigurationOptions { get; set; }
    }

    public class ElectricalConfigurationOptions
    {
        public string DeviceManufacturer { get; set; }
        public string DeviceModel { get; set; }
        public string DeviceSerialNo { get; set; }
        public IndustrialPCConfiguration IndustrialPCConfiguration { get; set; }
        public RealTimeControllerConfiguration RealTimeControllerConfiguration { get; set; }
        public MotorConfiguration MotorConfiguration { get; set; }
        public LoadCell LoadCell { get; set; }
        public JunctionBox JunctionBox { get; set; }
    }

    public class IndustrialPCConfiguration
    {
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string OperatingSystem { get; set; }
        public string OperatingSystemRevision { get; set; }
        public string ApplicationSoftwareVersion { get; set; }
    }

    public class RealTimeControllerConfiguration
    {
        public string Model { get; set; }
        public string Version_Revision { get; set; }
        public string IOExtension { get; set; }
        public string FIMModule { get; set; }
    }

    public class MotorConfiguration
    {
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string VFDManufacturer { get; set; }
        public string VFDModel { get; set; }
    }

    public class LoadCell
    {
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string Type { get; set; }
    }

    public class JunctionBox
    {
        public string Type { get; set; }
    }

    public class AWIDeviceConfigTestLoads
    {
        public Collection<TestLoad> TestLoads { get; set; }
    }

    public class TestLoad
    {
        public string TestLoadID { get; set; }
        public string TestLoadName { get; set; }
        public Dimensions Dimensions { get; set; }
        public Mass Mass { get; set; }
        public Collection<TargetConveyor> TargetConveyors { get; set; }
        public TargetSpeed TargetSpeed { get; set; }
        public TargetThroughput TargetThroughput { get; set; }
        public double CorrectionFactor { get; set; }
        public ArticlePhoto ArticlePhoto { get; set; }
    }

    public class Dimensions
    {
        public string DimensionsUOM { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public class Mass
    {
        public string MassUOM { get; set; }
        public double NominalNetWeight { get; set; }
        public double NominalTareWeight { get; set; }
        public double NominalGrossWeight { get; set; }
    }

    public class TargetConveyor
    {
        public int ConveyorNumber { get; set; }
    }

    public class TargetSpeed
    {
        public string SpeedUOM { get; set; }
        public double Speed { get; set; }
    }

    public class TargetThroughput
    {
        public int ItemsPerMinute { get; set; }
    }

    public class ArticlePhoto
    {
        /// <summary>The photo as base-64 text.</summary>
        public string Image { get; set; }
    }
}
