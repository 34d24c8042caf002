/*
 * Converts a device record from the ARM service into a WeighingDeviceModel, returning null when
 * the record or its weighing configuration is missing. Map copies identity, location and terminal
 * serial fields, and turns the model type, unit, instrument type and class into enums through
 * converters. The weighing ranges come from up to four capacity/division slots in the
 * configuration. They are sorted by capacity and numbered from 1 in that order.
 */
using System.Collections.Generic;
using System.Linq;
using Castle.Core.Logging;
using PRIRONOR.Certificates.EP.Domain.DeviceLocation;
using PRIRONOR.Certificates.Shared.Domain.WeighingDeviceDetailsData;
using PRIRONOR.Certificates.Shared;
using PRIRONOR.Certificates.Shared.Converters;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TypeMapping;
using CSharpFunctionalExtensions;
using PRIRONOR.ValueMap.EnumConverting;
using DeviceConfigurationWeighing = PRIRONOR.Certificates.Common.ArmService.DeviceConfigurationWeighing;
using DeviceType=PRIRONOR.TD.Contracts.Devices.Enums.DeviceType;

namespace PRIRONOR.Certificates.EP.Application.WeighingDevice.Mapping
{
    public class ArmDeviceToWeighingDeviceTypeMapper : ITypeMapper<PRIRONOR.Certificates.Common.ArmService.Device, WeighingDeviceModel>
    {
        public ILogger Logger { get; set; } = NullLogger.Instance;
        /// <summary>
        /// Unlike the unit, instrument type and class converters, which are reached through static
        /// Instance singletons, device type conversion uses this injected converter.
        /// </summary>
        private readonly IEnumConverter<DeviceType> _deviceTypeEnumConverter;

        public ArmDeviceToWeighingDeviceTypeMapper(IEnumConverter<DeviceType> deviceTypeEnumConverter)
        {
            _deviceTypeEnumConverter = deviceTypeEnumConverter;
        }

        #region Implementation of ITypeMapper<in Device,out WeighingDeviceModel>
        public WeighingDeviceModel Map(PRIRONOR.Certificates.Common.ArmService.Device source)
        {
            // The null-conditional check makes a null source and a source without weighing
            // configuration both map to null instead of throwing.
            if (source?.DeviceConfigurationWeighingData == null) return null;

            // The serial number prefers ProposedSerialNumber when it is non-null. The ranges
            // argument is an iterator, so sorting and numbering happen only when the sequence is
            // enumerated.
            var device = new WeighingDeviceModel(
                sourceId: (int)source.Id,
                modelName: source.ModelName,
                serialNumber: source.ProposedSerialNumber ?? source.SerialNumber,
                type: _deviceTypeEnumConverter.ConvertToEnum(source.ModelType),
                unitOfMeasure: MassUnitOfMeasureConverter.Instance.ConvertToEnum(source.DeviceConfigurationWeighingData.UnitOfMeasure), 
                instrumentType: InstrumentTypeConverter.Instance.ConvertToEnum(source.DeviceConfigurationWeighingData.InstrumentType), 
                @class: DeviceClassConverter.Instance.ConvertToEnum(source.DeviceConfigurationWeighingData.Class),
                alternateModelName: source.AlternateModelName, 
                manufacturer: source.Manufacturer,
                assetNumber: source.AssetNumber, 
                alternateAssetId: source.AlternateAssetId,
                ranges: GetOrderedRanges(source.DeviceConfigurationWeighingData), 
                location: new DeviceLocationModel(building: source.Building, floor: source.Floor, room: source.Room));

            // The source supplies only a terminal serial number, so the terminal's model and
            // manufacturer are passed as null.
            var terminal = new TerminalDataModel(model:null,manufacturer:null, serialNumber: source.TerminalSerialNumber);
            device.SetTerminal(terminal);
            return device;
        }

        private static IEnumerable<WeighingDeviceRangeModel> GetOrderedRanges(DeviceConfigurationWeighing weighingConfiguration)
        {
            // The counter is pre-incremented, so numbering starts at 1. For example, slots with
            // capacities 30, 6 and 15 become range 1 = 6, range 2 = 15 and range 3 = 30.
            var rangeNo = 0;
            // Sorting by capacity makes the numbering independent of which configuration slot a
            // range came from.
            foreach (var r in (GetRanges(weighingConfiguration).OrderBy(r => r.Capacity)))
            {
                yield return new WeighingDeviceRangeModel(
                    rangeOrder: WeighingRangeId.Create(++rangeNo).Value,
                    capacity: r.Capacity,
                    d: r.D,
                    e: r.E,
                    available: true);
            }
        }

        /// <summary>
        /// Holds one slot's values before numbering. E stays null when the slot has no E value.
        /// </summary>
        private record RangeDto(Numeric Capacity, Numeric D, Numeric? E);
         
         /// <summary>
         /// Slot 1 is always yielded, and its capacity and D are read without a null check. Slots 2
         /// to 4 are yielded only when both capacity and D are present; E alone never adds a slot.
         /// The slots are checked independently, so slot 3 can appear without slot 2.
         /// </summary>
         private static IEnumerable<RangeDto> GetRanges(DeviceConfigurationWeighing weighingConfiguration)
         {
             var c1 = Numeric.Create(weighingConfiguration.Capacity1);
             var d1 = Numeric.Create(weighingConfiguration.D1);
             Numeric? e1 = weighingConfiguration.E1.HasValue ? Numeric.Create(weighingConfiguration.E1.Value) : null;
             yield return new RangeDto(c1, d1, e1);

             // A slot with a capacity but no D, or a D but no capacity, is skipped entirely.
             if (weighingConfiguration.Capacity2.HasValue && weighingConfiguration.D2.HasValue)
             {
                 var c2 = Numeric.Create(weighingConfiguration.Capacity2.Value);
                 var d2= Numeric.Create(weighingConfiguration.D2.Value);
                 Numeric? e2 = weighingConfiguration.E2.HasValue ? Numeric.Create(weighingConfiguration.E2.Value) : null;
                 yield return new RangeDto(c2, d2, e2);
             }

             if (weighingConfiguration.Capacity3.HasValue && weighingConfiguration.D3.HasValue)
             {
                 var c3 = Numeric.Create(weighingConfiguration.Capacity3.Value);
                 var d3 = Numeric.Create(weighingConfiguration.D3.Value);
                 Numeric? e3 = weighingConfiguration.E3.HasValue ? Numeric.Create(weighingConfiguration.E3.Value) : null;
                 yield return new RangeDto(c3, d3, e3);
             }

             if (weighingConfiguration.Capacity4.HasValue && weighingConfiguration.D4.HasValue)
             {
                 var c4 = Numeric.Create(weighingConfiguration.Capacity4.Value);
                 var d4 = Numeric.Create(weighingConfiguration.D4.Value);
                 Numeric? e4 = weighingConfiguration.E4.HasValue ? Numeric.Create(weighingConfiguration.E4.Value) : null;
                 yield return new RangeDto(c4,d4,e4);
             }
         }
        #endregion
    }
}
