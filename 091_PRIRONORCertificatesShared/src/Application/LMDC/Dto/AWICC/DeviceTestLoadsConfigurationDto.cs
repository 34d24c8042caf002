/*
 * Lists the test loads configured for a device. Each load is a plain mutable record of its ID and
 * name, dimensions, nominal masses, target conveyors, target speed and throughput, a correction
 * factor, and a photo. Units are strings kept beside the numbers they qualify, so a value means
 * something only together with DimensionsUom, MassUom or SpeedUom.
 */
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC
{
    public sealed class DeviceTestLoadsConfigurationDto
    {
        public Collection< TestLoad> TestLoads { get; set; }
    }

    public sealed class TestLoad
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

    public sealed class Dimensions
    {
        public string DimensionsUom { get; set; }
        public double Length { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }

    public sealed class Mass
    {
        public string MassUom { get; set; }
        public double NominalNetWeight { get; set; }
        public double NominalTareWeight { get; set; }
        /// <summary>
        /// Gross weight is stored on its own and is not derived from net plus tare, and nothing
        /// here checks that they add up.
        /// </summary>
        public double NominalGrossWeight { get; set; }
    }

    public sealed class TargetConveyor
    {
        public int ConveyorNumber { get; set; }
    }

    public sealed class TargetSpeed
    {
        public string SpeedUom { get; set; }
        public double Speed { get; set; }
    }

    public sealed class TargetThroughput
    {
        /// <summary>
        /// Throughput is a whole number of items per minute, while speed is a double.
        /// </summary>
        public int ItemsPerMinute { get; set; }
    }

    public sealed class ArticlePhoto
    {
        public string Image { get; set; } //base 64
    }
}
