using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using Castle.Core.Logging;
using MediatR;
using NorreRo.Common.Domain.Titrators.Common.ValueObjects;
using NorreRo.Engine.ViewModels;
using NorreRo.TCC.Screens.SystemScreen.Events;
using PRIRONOR.Certificates.DDD.Core;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.TCC.Screens.SystemScreen.ViewModels
{
    /// <summary>
    /// The devices of one component type chosen for the system, at most as many as the limit, and the devices they
    /// can be chosen from. Choosing, changing or removing a row's device dispatches the matching device event.
    /// </summary>
    public class DevicesGroupViewModel : ViewModel
    {
        private readonly ComponentType _componentType;
        private readonly IAnyEventDispatcher _dispatcher;
        private readonly SystemScreenTranslations _translations;
        private readonly ObservableCollection<EditableDeviceViewModel> _devices = new ObservableCollection<EditableDeviceViewModel>();
        private readonly Dictionary<EditableDeviceViewModel, long> _chosenIds = new Dictionary<EditableDeviceViewModel, long>();
        private ICommand _addDeviceCommand;
        private ICommand _removeDeviceCommand;
        private bool _isDisposed;

        public DevicesGroupViewModel(ComponentType componentType, ILogger logger, IAnyEventDispatcher dispatcher,
            IAnyEventSubscriptionManager subscriptionManager, SystemScreenTranslations translations)
        {
            if (logger == null) throw new ArgumentNullException(nameof(logger));
            if (subscriptionManager == null) throw new ArgumentNullException(nameof(subscriptionManager));
            _componentType = componentType;
            _dispatcher = dispatcher ?? throw new ArgumentNullException(nameof(dispatcher));
            _translations = translations ?? throw new ArgumentNullException(nameof(translations));
            AddRow(AvailableDevice.Empty);
        }

        public IReadOnlyCollection<EditableDeviceViewModel> Devices => _devices;

        /// <summary> The devices a row can choose from; the empty entry (no device) comes first. </summary>
        public IReadOnlyCollection<AvailableDevice> AvailableDevices { get; private set; } = new[] { AvailableDevice.Empty };

        public int Limit { get; private set; }

        public ICommand AddDeviceCommand =>
            _addDeviceCommand ?? (_addDeviceCommand = new RelayCommand(() => AddRow(AvailableDevice.Empty), () => _devices.Count < Limit));

        public ICommand RemoveDeviceCommand =>
            _removeDeviceCommand ?? (_removeDeviceCommand = new RelayCommand<EditableDeviceViewModel>(RemoveRow, row => row != null && _devices.Count > 1));

        public void LoadAvailableDevices(IEnumerable<AvailableDevice> devices, int limit)
        {
            AvailableDevices = new[] { AvailableDevice.Empty }.Concat(devices).ToList();
            Limit = limit;
            RaisePropertyChanged(nameof(AvailableDevices));
            RaisePropertyChanged(nameof(Limit));
        }

        /// <summary>
        /// Shows the devices stored for the system, each as the available device of its id; with none stored the
        /// group keeps one empty row. Loading dispatches no event.
        /// </summary>
        public void Init(IEnumerable<DeviceId> deviceIds)
        {
            foreach (var row in _devices.ToList()) DropRow(row);
            foreach (var id in deviceIds ?? Enumerable.Empty<DeviceId>())
            {
                AddRow(AvailableDevices.FirstOrDefault(d => d.Id == id.Value) ?? new AvailableDevice(id.Value, string.Empty, string.Empty));
            }

            if (_devices.Count == 0) AddRow(AvailableDevice.Empty);
            RaisePropertyChanged(nameof(Devices));
        }

        private void AddRow(AvailableDevice device)
        {
            var row = new EditableDeviceViewModel(device, _componentType, _translations);
            _chosenIds[row] = row.Id;
            row.SelectedItem.AfterChange += SelectedItem_AfterChange;
            _devices.Add(row);
        }

        private void DropRow(EditableDeviceViewModel row)
        {
            row.SelectedItem.AfterChange -= SelectedItem_AfterChange;
            _chosenIds.Remove(row);
            _devices.Remove(row);
            row.Dispose();
        }

        private void RemoveRow(EditableDeviceViewModel row)
        {
            var id = row.Id;
            DropRow(row);
            if (id > 0) Dispatch(new DeviceDeletedEvent(id, _componentType));
        }

        private void SelectedItem_AfterChange(object sender, AfterChangeEventArgs e)
        {
            var row = _chosenIds.Keys.FirstOrDefault(r => ReferenceEquals(r.SelectedItem, sender));
            if (row == null) return;
            var previous = _chosenIds[row];
            var current = row.Id;
            _chosenIds[row] = current;
            if (previous == current) return;

            if (previous <= 0) Dispatch(new DeviceAddedEvent(_componentType));
            else if (current <= 0) Dispatch(new DeviceDeletedEvent(previous, _componentType));
            else Dispatch(new DeviceUpdatedEvent(previous, current, _componentType));
        }

        private async void Dispatch(INotification @event)
        {
            await _dispatcher.DispatchAsync(@event, CancellationToken.None).ConfigureAwait(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    foreach (var row in _devices.ToList()) DropRow(row);
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
