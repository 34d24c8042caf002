/*
 * Loads and holds the device view models for the system-info section. LoadDevicesInformation sends
 * GetDevicesInfoQuery through the courier and registers a failure as a notification; on success it
 * rebuilds DevicesInfo with one factory-built model per device. Each change raises
 * property-changed for DevicesInfo so that bindings refresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.CommonUi.Titrators.ScreenElements.Devices.Factories;
using NorreRo.Common.Application.Titrators.Devices.Dtos;
using NorreRo.Common.Application.Titrators.Devices.Queries.GetDevicesInfo;
using NorreRo.Common.Domain.Titrators.Extensions;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.Common.Utils;
using NorreRo.Common.Domain.Extensions;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using Castle.Core.Logging;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.CommonUi.Titrators.ScreenElements.Devices.ViewModels
{
    public class SystemInfoViewModel : HubValidableModel
    {
        private readonly IDeviceInfoObserver _observer;
        private readonly IRequestCourier _courier;
        private readonly IDeviceInfoFactory _factory;
        private bool _isDisposed;

        /// <summary>
        /// Starts empty and is always replaced by a whole non-null collection, so readers need no
        /// null check.
        /// </summary>
        public IReadOnlyCollection<DeviceInfoModel> DevicesInfo { get; private set; } = Array.Empty<DeviceInfoModel>();

        public SystemInfoViewModel(
            IDeviceInfoFactory factory,
            IRequestCourier courier,
            ILogger logger,
            DeviceInfoTranslations translations,
            IDeviceInfoObserver observer = null)
            : base(logger, translations, null)
        {
            _factory = factory.ThrowIfNull(nameof(factory));
            _courier = courier.ThrowIfNull(nameof(courier));
            _observer = observer;
        }


        /// <summary>
        /// On failure only TapError runs and DevicesInfo stays as it was; on success Tap hands the
        /// response to LoadDevicesInfo.
        /// </summary>
        public async Task LoadDevicesInformation(CancellationToken cancellationToken) =>
            await _courier.Send(new GetDevicesInfoQuery(), cancellationToken)
                .TapError(RegisterNotifiedResult)
                .Tap(LoadDevicesInfo)
                .ConfigureAwait(true);

        /// <summary>
        /// Returns the first titrator model, or null when none was loaded or after ClearDevices.
        /// </summary>
        public TitratorInfoModel TryGetTitratorInfo() =>
            DevicesInfo.FirstOrDefault(t => t is TitratorInfoModel) as TitratorInfoModel;

        public void ClearDevices()
        {
            DevicesInfo = Array.Empty<DeviceInfoModel>();
            RaisePropertyChanged(nameof(DevicesInfo));
        }

        protected void LoadDevicesInfo(DevicesInfoResponse response)
        {
            if (response == null)
            {
                throw new ArgumentNullException(nameof(response));
            }
            ClearManualNotifications();
            // The old models are disposed before the list is replaced by fresh factory instances.
            DevicesInfo?.ForEach(d => d.Dispose());

            // Null Devices yields an empty list; for example, three device DTOs give three models
            // that share response.Config and the observer.
            DevicesInfo = response.Devices?
                .Select(device => _factory.Create(device, response.Config, _observer))
                .ToList() ?? new List<DeviceInfoModel>();
            RaisePropertyChanged(nameof(DevicesInfo));
        }

        protected override void Dispose(bool disposing)
        {
            // The flag stops a second Dispose from disposing the device models again; base.Dispose
            // still runs every time.
            if (!_isDisposed)
            {
                if (disposing)
                {
                    DevicesInfo?.ForEach(d => d.Dispose());
                }


                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
