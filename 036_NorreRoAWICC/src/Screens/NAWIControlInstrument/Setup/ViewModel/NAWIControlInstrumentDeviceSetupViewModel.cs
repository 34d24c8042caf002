/*
 * Holds the device attributes panel of the control instrument setup: serial number, manufacturer,
 * model, terminal manufacturer and model, and last calibration date. Init registers the six
 * properties as validables and then loads them from a device DTO, while CreateDto reads the same
 * six back into a new DTO. SetValidationErrors pushes one validation result onto all six, and
 * SetState copies a single enabled flag for the whole panel from the setup DTO's current state.
 * Save does no work and always reports success.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using CSharpFunctionalExtensions;
using MediatR;
using NorreRo.Engine.ViewModels;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Castle.Core.Logging;

namespace NorreRo.AWICC.Screens.NAWIControlInstrument.Setup.ViewModel
{
    /// <summary>
    /// NAWI Control Instrument Device Setup View Model
    /// </summary>
    public class NAWIControlInstrumentDeviceSetupViewModel : HubValidableModel, IScreenElement
    {
        /// <summary>
        /// Screen Element Builder
        /// Used to create the Sub IScreenElements
        /// </summary>
        private readonly IScreenElementFactory _screenElementFactory;

        /// <summary>
        /// Request Courier
        /// </summary>
        private readonly IRequestCourier _requestCourier;

        /// <summary>
        /// Serial Number Property
        /// </summary>
        public ViewModelPropertyEx<string> SerialNumber { get; }

        /// <summary>
        /// Manufacturer Property
        /// </summary>
        public ViewModelPropertyEx<string> Manufacturer { get; }

        /// <summary>
        /// Model Property
        /// </summary>
        public ViewModelPropertyEx<string> Model { get; }

        /// <summary>
        /// Terminal Manufacturer Property
        /// </summary>
        public ViewModelPropertyEx<string> TerminalManufacturer { get; }

        /// <summary>
        /// Terminal Model Property
        /// </summary>
        public ViewModelPropertyEx<string> TerminalModel { get; }

        /// <summary>
        /// Last Calibration Date Property
        /// </summary>
        public ViewModelPropertyEx<DateTime?> LastCalibrationDate { get; }

        /// <summary>
        /// Is Enabled flag
        /// </summary>
        public bool IsEnabled { get; private set; }

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        public NAWIControlInstrumentDeviceSetupViewModel(ILogger logger,
            NAWIControlInstrumentSetupTranslations translations,
            IRequestCourier courier,
            IScreenElementFactory screenElementFactory) : base(logger, translations)
        {
            // Only the factory and the courier are checked here; logger and translations go to the
            // base constructor without a check in this class.
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
            _requestCourier = courier ?? throw new ArgumentNullException(nameof(courier));

            // Each property is named with nameof of itself and given the translations instance;
            // all six names match properties of NAWIControlInstrumentSetupTranslations.
            SerialNumber =
                new ViewModelPropertyEx<string>(nameof(SerialNumber), translations, ViewModelPropertyOptions.Default);

            Manufacturer =
                new ViewModelPropertyEx<string>(nameof(Manufacturer), translations, ViewModelPropertyOptions.Default);

            TerminalModel = new ViewModelPropertyEx<string>(nameof(TerminalModel), translations,
                ViewModelPropertyOptions.Default);

            TerminalManufacturer = new ViewModelPropertyEx<string>(nameof(TerminalManufacturer), translations,
                ViewModelPropertyOptions.Default);

            Model = new ViewModelPropertyEx<string>(nameof(Model), translations, ViewModelPropertyOptions.Default);

            // Nullable, so a device without a calibration date keeps null rather than a default
            // date.
            LastCalibrationDate = new ViewModelPropertyEx<DateTime?>(nameof(LastCalibrationDate), translations,
                ViewModelPropertyOptions.Default);
        }

        /// <summary>
        /// Save, always succeeds
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            // The token is ignored and the task is already complete; the edited values leave this
            // view model only through CreateDto.
            return Task.FromResult(true);
        }

        internal NAWIControlInstrumentSetupDeviceDto CreateDto()
        {
            // The properties are assigned as whole objects, not through .Value as in the
            // display-mode view model, so this relies on the DTO members accepting these objects
            // directly or by conversion; changing either type affects this mapping.
            return new NAWIControlInstrumentSetupDeviceDto
            {
                SerialNumber = SerialNumber,
                Manufacturer = Manufacturer,
                Model = Model,
                LastCalibrationDate = LastCalibrationDate,
                TerminalModel = TerminalModel,
                TerminalManufacturer = TerminalManufacturer,
            };
        }

        internal Task Init(NAWIControlInstrumentSetupDeviceDto device, CancellationToken cancellationToken)
        {
            // Registration comes before the values are set, so the six properties are already in
            // the base validable list when their values arrive.
            AddValidables(SerialNumber, Manufacturer, Model, LastCalibrationDate, TerminalManufacturer, TerminalModel);

            // device is dereferenced without a null check, so a null DTO throws
            // NullReferenceException here.
            SerialNumber.SetValue(device.SerialNumber);
            Manufacturer.SetValue(device.Manufacturer);
            Model.SetValue(device.Model);
            LastCalibrationDate.SetValue(device.LastCalibrationDate);
            TerminalModel.SetValue(device.TerminalModel);
            TerminalManufacturer.SetValue(device.TerminalManufacturer);

            return Task.CompletedTask;
        }

        /// <summary>
        /// The same result object is handed to each of the six properties, so one call refreshes
        /// every field of this panel.
        /// </summary>
        public void SetValidationErrors(Result<Unit, IValidationState> result)
        {
            SerialNumber.RegisterValidatedResult(result);
            Manufacturer.RegisterValidatedResult(result);
            Model.RegisterValidatedResult(result);
            LastCalibrationDate.RegisterValidatedResult(result);
            TerminalModel.RegisterValidatedResult(result);
            TerminalManufacturer.RegisterValidatedResult(result);
        }

        internal void SetState(NAWIControlInstrumentSetupDto dto)
        {
            // Only one flag is read, and there is no null check; a null dto, CurrentState or
            // NAWISetupDeviceState throws NullReferenceException.
            IsEnabled = dto.CurrentState.NAWISetupDeviceState.IsEnabled;
        }
    }
}
