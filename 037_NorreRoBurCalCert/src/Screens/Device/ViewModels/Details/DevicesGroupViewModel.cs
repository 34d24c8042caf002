/*
 * Holds the rows of one component type, titrators or burette drives, together with the devices a
 * row may choose from. It starts with a single empty row. LoadAvailableDevices builds the choice
 * list with an empty entry first. LoadSelectedDevices replaces the rows with one row per saved
 * serial, matched against that list, so it needs LoadAvailableDevices to have run first. Every row
 * gets the same translations, component type and observers, so a change in any row reaches the
 * same listeners.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ISFS.Core;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.BurCalCert.Domain.Devices.ValueObjects;

namespace NorreRo.BurCalCert.Screens.Device.ViewModels.Details
{
    public class DevicesGroupViewModel : ViewModel
    {
        private readonly DeviceScreenTranslations _translations;
        private readonly IReadOnlyCollection<IDeviceSelectionObserver> _deviceObservers;
        private readonly ComponentType _componentType;
        /// <summary>
        /// The whole collection is replaced when the selection loads rather than edited in place,
        /// so the Devices property change has to be raised.
        /// </summary>
        private ObservableCollection<EditableDeviceViewModel> _devices;

        public DevicesGroupViewModel(DeviceScreenTranslations translations,
                                     ComponentType componentType,
                                     IReadOnlyCollection<IDeviceSelectionObserver> deviceObservers)
        {
            this._translations = translations.ThrowIfNull(nameof(translations));
            this._deviceObservers = deviceObservers.ThrowIfNull(nameof(deviceObservers));
            this._componentType = componentType;

            // One empty row gives the screen something to edit before anything has loaded.
            this._devices = new ObservableCollection<EditableDeviceViewModel>
            {
                new EditableDeviceViewModel(AvailableDevice.Empty, translations, componentType, deviceObservers)
            };
        }

        public IReadOnlyCollection<EditableDeviceViewModel> Devices => this._devices;
        public IReadOnlyCollection<AvailableDevice> AvailableDevices { get; protected set; }

        public void LoadSelectedDevices(IReadOnlyCollection<DeviceSerialNumber> devices)
        {
            this._devices = devices.Select(MapToEditableDevice).ToObservableCollection();

            // An empty selection still leaves one placeholder row. For example, with no saved
            // titrators the group shows one row with the empty device.
            if (!this._devices.Any())
            {
                this._devices.Add(new EditableDeviceViewModel(AvailableDevice.Empty,
                                                              this._translations,
                                                              this._componentType,
                                                              this._deviceObservers));
            }

            RaisePropertyChanged(nameof(Devices));
        }

        public void LoadAvailableDevices(IEnumerable<AvailableDevice> devices)
        {
            // The empty entry goes first so that a row can be set back to no device. For example,
            // two loaded devices give a list of three.
            List<AvailableDevice> availableDevices = new List<AvailableDevice>{ AvailableDevice.Empty };     
            availableDevices.AddRange(devices);
            AvailableDevices = availableDevices;
            RaisePropertyChanged(nameof(AvailableDevices));
        }
        
        private EditableDeviceViewModel MapToEditableDevice(DeviceSerialNumber device)
        {
            // AvailableDevices must already be set. A known serial reuses its available entry. An
            // unknown serial gets a new AvailableDevice built from that serial, so a saved device
            // that is no longer offered still shows in its row.
            return new EditableDeviceViewModel(AvailableDevices.FirstOrDefault(ad => ad.SerialNumber == device.Value) ??
                                               new AvailableDevice(device.Value),
                                               this._translations,
                                               this._componentType,
                                               this._deviceObservers);
        }
    }
}
