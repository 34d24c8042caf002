/*
 * Holds the filter inputs for a list of weighing devices and decides which device rows pass them.
 * The constructor builds the device-type choice list once. FromOptions then presets that choice
 * from caller options and can lock it. FilterDevices is a predicate over list items that joins the
 * serial number, manufacturer, model, description, building, floor and room filters with AND, each
 * as a case-insensitive substring match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorreRo.Engine;
using PRIRONOR.TD.Contracts.Devices.Converters;
using PRIRONOR.TD.Contracts.Devices.Enums;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.Screens.SelectWeighingDevices.ViewModel
{
    public class WeighingDevicesFilterModel
    {
        /// <summary>
        /// Kept so the "All" entry of the device-type list can take its label from the translation
        /// set.
        /// </summary>
        private readonly SelectWeighingDevicesTranslations _translations;
        /// <summary>
        /// Set only by InitializeDeviceTypes, which the constructor calls. Item 0 has a null value,
        /// and one item follows for each DeviceType enum value, in the order Enum.GetValues returns
        /// them.
        /// </summary>
        public IReadOnlyCollection<ChangeableOptionItem<DeviceType?>> DeviceTypes { get; private set; }

        public ViewModelProperty<string> CustomerName { get; } = new ViewModelProperty<string>(ViewModelPropertyOptions.Default);
        public ViewModelProperty<string> CustomerId { get; } = new ViewModelProperty<string>(ViewModelPropertyOptions.Default);
        public ViewModelProperty<ChangeableOptionItem<DeviceType?>> DeviceTypeFilter { get; } = new ViewModelProperty<ChangeableOptionItem<DeviceType?>>(ViewModelPropertyOptions.Default);
        public ViewModelProperty<string> SerialNumberFilter { get; } = new ViewModelProperty<string>(ViewModelPropertyOptions.Default);
        public ViewModelProperty<string> ManufacturerFilter { get; } = new ViewModelProperty<string>(ViewModelPropertyOptions.Default);
        public ViewModelProperty<string> ModelFilter { get; } = new ViewModelProperty<string>(ViewModelPropertyOptions.Default);
        public ViewModelProperty<string> DescriptionFilter { get; } = new ViewModelProperty<string>(ViewModelPropertyOptions.Default);
        public ViewModelProperty<string> BuildingFilter { get; } = new ViewModelProperty<string>(ViewModelPropertyOptions.Default);
        public ViewModelProperty<string> FloorFilter { get; } = new ViewModelProperty<string>(ViewModelPropertyOptions.Default);
        public ViewModelProperty<string> RoomFilter { get; } = new ViewModelProperty<string>(ViewModelPropertyOptions.Default);

        /// <summary>
        /// The null check runs before InitializeDeviceTypes because that method reads _translations
        /// to label the "All" entry.
        /// </summary>
        public WeighingDevicesFilterModel(SelectWeighingDevicesTranslations translations)
        {
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            InitializeDeviceTypes();
        }

        private void InitializeDeviceTypes()
        {
            var converter = new DeviceTypeConverter();
            // Each enum value is labelled with the converter's text when TryConvertToString
            // succeeds, and otherwise with the enum member's own name.
            var all = Enum.GetValues(typeof(DeviceType)).Cast<DeviceType>()
                .Select(x => new ChangeableOptionItem<DeviceType?>(x, ChangeableString.Create(converter.TryConvertToString(x, out var v) ? v : x.ToString()))).ToList();
            // Inserted at index 0 so the null "All" option leads the list. Its label is built from
            // the translation set through a selector rather than copied as a fixed string.
            all.Insert(0, new ChangeableOptionItem<DeviceType?>(null, ChangeableString.Create(_translations, x => x.DeviceTypeAllFilterOption)));
            DeviceTypes = all;
        }

        internal void FromOptions(SelectWeighingDevicesOptions options)
        {
            if (options == null)
            {
                throw new ArgumentNullException(nameof(options));
            }
            // Selects the first list item whose value equals the option's device type. If no item
            // matches, FirstOrDefault yields null and nothing is selected.
            DeviceTypeFilter.SetValue(DeviceTypes.FirstOrDefault(x => x.Value == options.DeviceType.Value));
            // A locked option disables the control, so the preset device type cannot be changed.
            DeviceTypeFilter.IsEnabled = !options.DeviceType.Locked;
        }

        internal bool FilterDevices(object obj)
        {
            // Items that are not WeighingDeviceViewModel never pass the filter.
            if (!(obj is WeighingDeviceViewModel dto))
            {
                return false;
            }
            // A filter that is null or whitespace lets every device pass. Otherwise a device with
            // a null field yields a null IndexOf, and null >= 0 is false, so it is excluded. For
            // example, filter "ab" against serial "XAB1" gives IndexOf 1 and passes. The filter
            // text is not trimmed, so " ab" needs the space.
            return (string.IsNullOrWhiteSpace(SerialNumberFilter) || dto.Dto.SerialNumber?.IndexOf(SerialNumberFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (string.IsNullOrWhiteSpace(ManufacturerFilter) || dto.Dto.Manufacturer?.IndexOf(ManufacturerFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (string.IsNullOrWhiteSpace(ModelFilter) || dto.Dto.ModelName?.IndexOf(ModelFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (string.IsNullOrWhiteSpace(DescriptionFilter) || dto.Dto.Description?.IndexOf(DescriptionFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (string.IsNullOrWhiteSpace(BuildingFilter) || dto.Dto.Building?.IndexOf(BuildingFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (string.IsNullOrWhiteSpace(FloorFilter) || dto.Dto.Floor?.IndexOf(FloorFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0)
                   && (string.IsNullOrWhiteSpace(RoomFilter) || dto.Dto.Room?.IndexOf(RoomFilter.Value, StringComparison.OrdinalIgnoreCase) >= 0);
        }
    }
}
