/*
 * Turns a Device record into a WeighingDeviceModel, or returns null when the device or its
 * weighing configuration is missing. Map fills the model from identity fields, several enum
 * conversions, a location and a terminal, and takes its ranges from GetOrderedRanges.
 * GetOrderedRanges reads up to four capacity ranges through GetRanges, sorts them by capacity and
 * numbers them from 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Castle.Core.Logging;

using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Converters;
using PRIRONOR.Certificates.Shared.Domain.DeviceLocation;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.TypeMapping;
using PRIRONOR.ValueMap.EnumConverting;

namespace PRIRONOR.Certificates.Shared.Application.WeighingDevice.Mapping
{
	public class ArmDeviceToWeighingDeviceTypeMapper : ITypeMapper<Device, WeighingDeviceModel>
	{
		/// <summary>
		/// Injected through the constructor and used only to convert ModelType.
		/// </summary>
		private readonly IEnumConverter<DeviceType> _deviceTypeEnumConverter;

		public ILogger Logger { get; set; } = NullLogger.Instance;

		public ArmDeviceToWeighingDeviceTypeMapper(IEnumConverter<DeviceType> deviceTypeEnumConverter)
		{
			_deviceTypeEnumConverter = deviceTypeEnumConverter;
		}

		public WeighingDeviceModel Map(Device source)
		{
			// A null device and a device without weighing configuration both give null rather than
			// an exception.
			if (source?.DeviceConfigurationWeighingData is null) return null;

			// ProposedSerialNumber wins whenever it is not null. A null Class is passed on as an
			// empty string.
			var weighingDeviceModel = new WeighingDeviceModel((int)source.Id,
				source.ModelName,
				source.ProposedSerialNumber ?? source.SerialNumber,
				_deviceTypeEnumConverter.ConvertToEnum(source.ModelType),
				MassUnitOfMeasureConverter.Instance.ConvertToEnum(source.DeviceConfigurationWeighingData.UnitOfMeasure),
				InstrumentTypeConverter.Instance.ConvertToEnum(source.DeviceConfigurationWeighingData.InstrumentType),
				DeviceClassConverter.Instance.ConvertToEnum(source.DeviceConfigurationWeighingData.Class ?? ""), source.AlternateModelName, source.Manufacturer,
				source.AssetNumber, source.AlternateAssetId, GetOrderedRanges(source.DeviceConfigurationWeighingData),
				new DeviceLocationModel(source.Building, source.Floor, source.Room));

			// The terminal carries only the device's terminal serial number; its other two values
			// are null.
			weighingDeviceModel.SetTerminal(new TerminalDataModel(null, null, source.TerminalSerialNumber));

			return weighingDeviceModel;
		}

		public WeighingDeviceModel Map(Device source, WeighingDeviceModel initial)
		{
			throw new NotImplementedException();
		}

		private static IEnumerable<WeighingDeviceRangeModel> GetOrderedRanges(DeviceConfigurationWeighing weighingConfiguration)
		{
			// Numbers follow capacity order, not field order: capacities 30, 6 and 15 become
			// ranges 1 = 6, 2 = 15 and 3 = 30.
			var rangeNo = 0;
			// The sequence is lazy, so nothing is read until the ranges are enumerated. OrderBy is
			// stable, so equal capacities keep their field order.
			foreach (var d in GetRanges(weighingConfiguration).OrderBy(r => r.Capacity))
			{
				yield return new WeighingDeviceRangeModel(new WeighingRangeId(++rangeNo), d.Capacity, d.D, d.E, true);
			}
		}

		private static IEnumerable<RangeDto> GetRanges(DeviceConfigurationWeighing weighingConfiguration)
		{
			// The first range is always produced, so Capacity1 must hold a value or .Value throws.
			// A missing E1 becomes null.
			yield return new RangeDto(Numeric.Create(weighingConfiguration.Capacity1.Value),
				Numeric.Create(weighingConfiguration.D1), weighingConfiguration.E1.HasValue ? Numeric.Create(weighingConfiguration.E1.Value) : null);

			// Ranges 2 to 4 are added only when both their capacity and D are present. E stays
			// optional.
			if (weighingConfiguration.Capacity2.HasValue)
			{
				if (weighingConfiguration.D2.HasValue)
				{
					var capacity = Numeric.Create(weighingConfiguration.Capacity2.Value);
					var d = Numeric.Create(weighingConfiguration.D2.Value);
					Numeric? e = weighingConfiguration.E2.HasValue ? Numeric.Create(weighingConfiguration.E2.Value) : null;
					yield return new RangeDto(capacity, d, e);
				}
			}


			if (weighingConfiguration.Capacity3.HasValue)
			{
				if (weighingConfiguration.D3.HasValue)
				{
					var capacity = Numeric.Create(weighingConfiguration.Capacity3.Value);
					var d = Numeric.Create(weighingConfiguration.D3.Value);
					Numeric? e = weighingConfiguration.E3.HasValue ? Numeric.Create(weighingConfiguration.E3.Value) : null;
					yield return new RangeDto(capacity, d, e);
				}
			}

			if (weighingConfiguration.Capacity4.HasValue)
			{
				if (weighingConfiguration.D4.HasValue)
				{
					var capacity = Numeric.Create(weighingConfiguration.Capacity4.Value);
					var d = Numeric.Create(weighingConfiguration.D4.Value);
					Numeric? e = weighingConfiguration.E4.HasValue ? Numeric.Create(weighingConfiguration.E4.Value) : null;
					yield return new RangeDto(capacity, d, e);
				}
			}
		}

		private record RangeDto(Numeric Capacity, Numeric D, Numeric? E);
	}
}
