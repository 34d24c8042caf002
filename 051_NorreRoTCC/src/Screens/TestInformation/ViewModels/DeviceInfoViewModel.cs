/*
 * Represents one device row with four flags read from a DeviceInfoResponse. The constructor copies
 * the id, name and flags. SkipAsFound and StrokeLength40 are loaded with LoadingFromDataStore and
 * then subscribed, so a change to either sends all four current flags in one
 * SetDeviceSettingsCommand, and a failure goes to RegisterNotifiedResult.
 * DigitalPolarizedSensorCalibration and StrokeLength65 get no handler here, and Dispose detaches
 * the two that do.
 */
using System;
using System.Runtime.CompilerServices;
using Castle.Core.Logging;
using MediatR;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.TCC.Application.TestInformation.Commands;
using PRIRONOR.Certificates.TCC.Application.TestInformation.Queries.GetDeviceInformation;
using PRIRONOR.Translations;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using CSharpFunctionalExtensions;

namespace NorreRo.TCC.Screens.TestInformation.ViewModels
{
    public class DeviceInfoViewModel : HubValidableModel
    {
        private readonly IRequestCourier _courier;

        private bool _isDisposed;

        public DeviceId Id { get; }

        public string Name { get; }

        public ViewModelPropertyEx<bool> DigitalPolarizedSensorCalibration { get; }

        public ViewModelPropertyEx<bool> StrokeLength65 { get; }
        public ViewModelPropertyEx<bool> SkipAsFound { get; }

        public ViewModelPropertyEx<bool> StrokeLength40 { get; }

        public DeviceInfoViewModel(
            IRequestCourier courier,
            ILogger logger,
            Translation translation,
            DeviceInfoResponse response,
            Func<ValidationError, bool> resultFilter = null)
            : base(logger, translation, resultFilter)
        {
            _courier = courier;
            Id = response.Id;
            Name = response.Name;

            // Takes its starting value through the constructor and has no AfterChange handler, so
            // changing it alone sends nothing. Its value only travels with a later change to
            // SkipAsFound or StrokeLength40.
            DigitalPolarizedSensorCalibration = new ViewModelPropertyEx<bool>(
                response.DigitalPolarizedSensorCalibration, nameof(DigitalPolarizedSensorCalibration), translation);

            StrokeLength65 = new ViewModelPropertyEx<bool>(response.StrokeLength65, nameof(StrokeLength65),
                translation);

            SkipAsFound = new ViewModelPropertyEx<bool>(nameof(SkipAsFound), translation);
            // The value is set before the handler is attached, so loading the stored flag cannot
            // send a command.
            SkipAsFound.SetValue(response.SkipAsFound, ValueChangeEvents.LoadingFromDataStore);
            SkipAsFound.AfterChange += AfterChange;

            StrokeLength40 = new ViewModelPropertyEx<bool>(nameof(StrokeLength40), translation);
            StrokeLength40.SetValue(response.StrokeLength40, ValueChangeEvents.LoadingFromDataStore);
            StrokeLength40.AfterChange += AfterChange;
        }

        private async void AfterChange(object sender, AfterChangeEventArgs e)
        {
            // Id.Value is cast to long for the command. The four flags are read when the handler
            // runs, so the command holds whatever each property holds at that moment.
            await _courier.Send(new SetDeviceSettingsCommand((long)Id.Value, SkipAsFound.Value, StrokeLength40.Value,
                    StrokeLength65.Value, DigitalPolarizedSensorCalibration.Value))
                .TapError(RegisterNotifiedResult)
                .ConfigureAwait(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (!_isDisposed)
            {
                if (disposing)
                {
                    // Only the two subscribed properties need detaching.
                    SkipAsFound.AfterChange -= AfterChange;
                    StrokeLength40.AfterChange -= AfterChange;
                }

                _isDisposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
