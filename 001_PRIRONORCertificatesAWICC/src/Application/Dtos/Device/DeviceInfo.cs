/*
 * Data transfer objects that describe a device as a tree. AwDeviceInfo holds identity, location,
 * units and lanes; each LaneInfo holds its size, entry and exit PED text and conveyors; each
 * ConveyorInfo holds an instrument type and ranges; each RangeInfo holds capacity and division
 * values. The device and conveyor query handlers fill these through type mappers, and the
 * units-of-measure handler fills DeviceUomInfo directly.
 */
using System.Collections.Generic;
using PRIRONOR.TD.Contracts.Devices.Enums;

namespace PRIRONOR.Certificates.AWICC.Application.Dtos.Device
{
    public class AwDeviceInfo
    {
        public int                    DeviceId            { get; set; }
        public string                 ModelName           { get; set; }
        public string                 SerialNumber        { get; set; }
        public DeviceType             DeviceType          { get; set; }
        public AutomaticWeighingType  AutomaticWeighingType { get; set; }
        /// <summary>
        /// This is the same DeviceUomInfo type that GetAwDeviceUnitsOfMeasureQuery returns on its
        /// own.
        /// </summary>
        public DeviceUomInfo          UnitsOfMeasure      { get; set; }
        public string                 AlternateModelName  { get; set; }
        public string                 Manufacturer        { get; set; }
        public string                 DeviceClass         { get; set; }
        public string                 TerminalAssetNumber { get; set; }
        public string                 TerminalModel       { get; set; }
        public string                 TerminalSerialNumber { get; set; }
        public string                 AssetNumber         { get; set; }
        public string                 AlternateAssetId    { get; set; }
        public decimal                MaxBeltSpeed        { get; set; }
        public string                 Building            { get; set; }
        public string                 Floor               { get; set; }
        public string                 Room                { get; set; }
        /// <summary>
        /// Exposed as IReadOnlyCollection, which offers no add or remove members to consumers of
        /// the DTO.
        /// </summary>
        public IReadOnlyCollection<LaneInfo> Lanes        { get; set; }
    }

    public class ConveyorInfo
    {
        public InstrumentType          InstrumentType { get; set; }
        public IReadOnlyCollection<RangeInfo> Ranges { get; set; }
    }

    public class LaneInfo
    {
        public int              LaneNo     { get; set; }
        public decimal          ScaleWidth { get; set; }
        public decimal          ScaleLength { get; set; }
        /// <summary>
        /// Entry and exit PED values are plain strings, like the Entry and Exit of
        /// SetLanePedCommand.
        /// </summary>
        public string           EntryPed   { get; set; }
        public string           ExitPed    { get; set; }
        public IReadOnlyCollection<ConveyorInfo> Conveyors { get; set; }
    }

    public class RangeInfo
    {
        public decimal Capacity{ get; set; }
        public decimal DValue{ get; set; }
        /// <summary>
        /// HighResDValue and EValue are nullable, so a range may lack them, and DeviceRange keeps
        /// them nullable too.
        /// </summary>
        public decimal? HighResDValue{ get; set; }
        public decimal? EValue{ get; set; }
    }

    public class DeviceUomInfo
    {
        public MassUnitOfMeasure   Mass   { get; set; }
        public SpeedUnitOfMeasure  Speed  { get; set; }
        public LengthUnitOfMeasure Length { get; set; }
    }
}
