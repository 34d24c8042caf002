/*
 * Represents one row in a device group. It holds a serial-number property seeded from the device
 * it was built with, and each change to that value is reported to every observer in its list. The
 * observers are started together and awaited as a group. Dispose detaches the change handler and
 * disposes the device it was built with.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.BurCalCert.Screens.Device.ViewModels.Details
{
    public class EditableDeviceViewModel : ViewModel
    {
        private readonly AvailableDevice _device;
        private readonly IReadOnlyCollection<IDeviceSelectionObserver> _deviceObservers;
        private bool _isDisposed;

        public EditableDeviceViewModel(AvailableDevice device,
                                       DeviceScreenTranslations translations,
                                       ComponentType componentType,
                                       IReadOnlyCollection<IDeviceSelectionObserver> deviceObservers)
        {
            this._device = device.ThrowIfNull(nameof(device));
            this._deviceObservers = deviceObservers.ThrowIfNull(nameof(deviceObservers));
            ComponentType = componentType;
            // The validation predicate always returns true, so a serial number is never invalid at
            // this level; the details validator checks the selection as a whole.
            SerialNumber = new ViewModelPropertyEx<string>(_ => true, translations, ViewModelPropertyOptions.CleanValue);
            SerialNumber.AfterChange += this.SerialNumber_AfterChange;
            // The handler is attached before the value is seeded, and seeding passes
            // ValueChangeEvents.None.
            SerialNumber.SetValue(this._device.SerialNumber, ValueChangeEvents.None);
        }

        /// <summary>
        /// Each observer's DeviceSelectionChanged is started for this row, and the handler waits
        /// for all of them. With the observers from the details screen, saving and revalidation run
        /// alongside the parent's reaction.
        /// </summary>
        private async void SerialNumber_AfterChange(object sender, AfterChangeEventArgs e)
        {
            await Task.WhenAll(this._deviceObservers.Select(obs => obs.DeviceSelectionChanged(this)))
                      .ConfigureAwait(true);
        }

        public ComponentType ComponentType { get; }
        public ViewModelPropertyEx<string> SerialNumber { get; }

        /// <summary>
        /// The handler is detached before the device is disposed, so later value changes no longer
        /// notify the observers; the whole cleanup runs at most once.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    SerialNumber.AfterChange -= this.SerialNumber_AfterChange;
                    this._device.Dispose();
                }

                this._isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
