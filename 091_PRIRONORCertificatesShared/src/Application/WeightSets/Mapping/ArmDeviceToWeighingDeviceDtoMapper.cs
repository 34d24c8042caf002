/*
 * Maps a device record to a WeighingDeviceDto, copying identity and location fields and converting
 * model type, unit of measure and instrument type to enums. The weighing configuration has up to
 * four capacity/division slots. GetRanges yields the filled slots in slot order, GetOrderedRanges
 * sorts them by capacity and numbers them from 1, and Map materializes them with ToArray. A device
 * without weighing configuration maps to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CSharpFunctionalExtensions;

using Castle.Core.Logging;

using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Application.WeighingDevice.Dto;
using PRIRONOR.Certificates.Shared.Converters;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.TypeMapping;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.Shared.Application.WeightSets.Mapping;

public class ArmDeviceToWeighingDeviceDtoMapper(IEnumConverter<DeviceType> deviceTypeEnumConverter) :
    ITypeMapper<Device, WeighingDeviceDto>
{
	public ILogger Logger { get; set; } = NullLogger.Instance;

	public WeighingDeviceDto? Map(Device source)
	{
        // Both a null source and a device with no weighing configuration return null, so callers
        // must handle a null DTO.
        if(source?.DeviceConfigurationWeighingData == null)
        {
            return null;
        }
        // A proposed serial number, when present, takes precedence over the recorded one.
        return new WeighingDeviceDto()
        {
            DeviceId = (int)source.Id,
            ModelName = source.ModelName,
            SerialNumber = source.ProposedSerialNumber ?? source.SerialNumber,
            DeviceType = deviceTypeEnumConverter.ConvertToEnum(source.ModelType),
            UnitOfMeasure = MassUnitOfMeasureConverter.Instance.ConvertToEnum(source.DeviceConfigurationWeighingData.UnitOfMeasure),
            InstrumentType = InstrumentTypeConverter.Instance.ConvertToEnum(source.DeviceConfigurationWeighingData.InstrumentType),
            DeviceClass = source.DeviceConfigurationWeighingData.Class,
            AlternateModelName = source.AlternateModelName,
            Manufacturer = source.Manufacturer,
            AssetNumber = source.AssetNumber,
            AlternateAssetNumber = source.AlternateAssetId,
            Ranges = GetOrderedRanges(source.DeviceConfigurationWeighingData).ToArray(),
            Building = source.Building,
            Floor = source.Floor,
            Room = source.Room,
            TerminalSerialNumber = source.TerminalSerialNumber,
        };

    }

    /// <summary>
    /// Only the single-argument Map is supported; this overload always throws
    /// NotSupportedException.
    /// </summary>
    public WeighingDeviceDto Map(Device source, WeighingDeviceDto initial) => throw new NotSupportedException();



    private static IEnumerable<WeighingRangeDto> GetOrderedRanges(DeviceConfigurationWeighing weighingConfiguration)
    {
        // Sorting comes before numbering, so ids follow capacity order, not slot order: slot
        // capacities 30 and 6 give id 1 to the 6 range and id 2 to the 30 range.
        return GetRanges(weighingConfiguration).OrderBy(r => r.Capacity).Select((r, i) => new WeighingRangeDto
        {
            RangeId = WeighingRangeId.Create(i + 1).Value,
            Capacity = r.Capacity,
            DValue = r.D,
            EValue = r.E
        });
    }

    /// <summary>
    /// Yields lazily; the slots are read only when the result of GetOrderedRanges is enumerated.
    /// </summary>
    private static IEnumerable<RangeDto> GetRanges(DeviceConfigurationWeighing weighingConfiguration)
    {
        // The first slot is always emitted, so Capacity1 must hold a value, because .Value on an
        // empty nullable throws. E1 is optional and maps to a null E.
        yield return new RangeDto(
            Numeric.Create(weighingConfiguration.Capacity1.Value),
            Numeric.Create(weighingConfiguration.D1),
            weighingConfiguration.E1 != null ? Numeric.Create(weighingConfiguration.E1.Value) : null);

        // A later slot is emitted only when both its capacity and its D are set. A missing slot
        // does not stop the later ones, so filled slots 1 and 3 yield two ranges, numbered 1 and 2
        // after sorting.
        if (weighingConfiguration.Capacity2 != null && weighingConfiguration.D2 != null)
        {
            yield return new RangeDto(
                Numeric.Create(weighingConfiguration.Capacity2.Value),
                Numeric.Create(weighingConfiguration.D2.Value),
                weighingConfiguration.E2 != null ? Numeric.Create(weighingConfiguration.E2.Value) : null);
        }

        if (weighingConfiguration.Capacity3 != null && weighingConfiguration.D3 != null)
        {
            yield return new RangeDto(
                Numeric.Create(weighingConfiguration.Capacity3.Value),
                Numeric.Create(weighingConfiguration.D3.Value),
                weighingConfiguration.E3 != null ? Numeric.Create(weighingConfiguration.E3.Value) : null);
        }

        if (weighingConfiguration.Capacity4 != null && weighingConfiguration.D4 != null)
        {
            yield return new RangeDto(
                Numeric.Create(weighingConfiguration.Capacity4.Value),
                Numeric.Create(weighingConfiguration.D4.Value),
                weighingConfiguration.E4 != null ? Numeric.Create(weighingConfiguration.E4.Value) : null);
        }
    }

    /// <summary>
    /// Holds one slot's capacity, D and optional E before ordering and id assignment.
    /// </summary>
    private record RangeDto(
        Numeric Capacity, Numeric D, Numeric? E);

}
