/*
 * Backs the device step of a wizard. It reads the current device through a mediator query, copies
 * it into bindable properties, and sends each later edit back as its own mediator command. Init
 * loads the device, the conveyor selection, temperature data and correction factor types, then
 * attaches change handlers, validates once and tells the conveyor observer which conveyor is
 * shown. Most handlers send a command, call Refresh on success to re-query, remap and re-validate,
 * and register the result on the edited properties. Accept builds one UpdateDeviceCommand from all
 * current values, and Dispose detaches the handlers attached during Init.
 */
namespace NorreRo.AWICC.Screens.Device.ViewModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;

    using Castle.Core.Logging;

    using CSharpFunctionalExtensions;

    using MediatR;

    using NorreRo.AWICC.Master.Interfaces;
    using NorreRo.AWICC.Screens.CommonElements;
    using NorreRo.AWICC.Screens.Conditions;
    using NorreRo.Common.Application;
    using NorreRo.Engine;
    using NorreRo.Engine.Services;
    using NorreRo.Engine.ViewModels;
    using NorreRo.Engine.ViewModels.Wizard;
    using NorreRo.Engine.Workflow.Screen;

    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetConfiguredSpeed;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetCorrectionFactorType;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetDeviceBeltDirection;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetDeviceLocation;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetDisplayMode;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetHighResolutionByRange;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetHighResolutionForDynamicTests;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetHighResolutionForPackageCalibrationTests;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetHighResolutionForStaticTests;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetHighResolutionValue;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetSkipAsFound;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetTemperature;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.UpdateDevice;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Dtos;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetConverterTemperatureRangeValue;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetConditionsOrCorrectionFactorExists;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetDeviceInfo;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetTemperatureRange;
    using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetCorrectionFactorTypes;
    using PRIRONOR.Certificates.AWICC.Application.SharedTypes;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using PRIRONOR.Certificates.Shared.Domain.Device;
    using PRIRONOR.Certificates.Shared.Enums;
    using PRIRONOR.Certificates.Shared.Types;
    using PRIRONOR.TD.Contracts.Devices.Enums;
    using AutomaticWeighingType = PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects.AutomaticWeighingType;
    using PRIRONOR.Translations;
    using PRIRONOR.WPF.MVVM;
    using PRIRONOR.WPF.MVVM.ModelProperty;

    /// <summary>
    /// Wizard step view model that also reports the selected conveyor number to at most one
    /// attached IConveyorObserver.
    /// </summary>
    public class DeviceViewModel : HubValidableWizardViewModel, IConveyorObserverable
    {
        #region Fields

        /// <summary>
        /// Shows the yes/no confirmation that SkipAsFound_BeforeChange asks for before SkipAsFound
        /// is switched on.
        /// </summary>
        private readonly IDialogService _dialogService;

        #endregion

        /// <summary>
        /// Every query and command in this class goes through this mediator, including the
        /// per-field commands, the Refresh query and the final update in Accept.
        /// </summary>
        private readonly IMediator _mediator;

        /// <summary>
        /// Validates the UpdateDeviceCommand built from current values; RegisterValidatedProperties
        /// hands its result to the properties.
        /// </summary>
        private readonly IDataValidator<UpdateDeviceCommand> _deviceValidator;

        /// <summary>
        /// Fills in CurrentState on a command; EvaluateState then turns that state into enabled
        /// flags and values on the screen.
        /// </summary>
        private readonly IStateManager<UpdateDeviceCommand> _stateManager;

        /// <summary>
        /// Kept for the SkipAsFound dialog texts and the correction factor type labels, which are
        /// built after construction.
        /// </summary>
        private readonly DeviceTranslations _translations;

        /// <summary>
        /// Id and weighing type of the last mapped device. They are not shown on screen, but
        /// MapDeviceProperties sets them and CreateUpdateDeviceCommand copies them into every
        /// command.
        /// </summary>
        private long _deviceId;

        private string _automaticWeighingType;

        /// <summary>
        /// Set once the managed cleanup in Dispose has run, so a second Dispose call skips it.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Null until AttachObserver is called, and set back to null by DetachObserver and during
        /// Dispose.
        /// </summary>
        private IConveyorObserver _conveyorObserver;

        /// <summary>
        /// Created by the factory in the constructor. Its Conveyors and SelectedConveyor drive the
        /// per-range loops, the update command's conveyor list and the observer notifications.
        /// </summary>
        public ConveyorSelectionViewModel ConveyorSelectionViewModel { get; private set; }

        public DeviceViewModel(
            ILogger logger,
            IScreenElementFactory screenElementFactory,
            IMediator mediator,
            IDataValidator<UpdateDeviceCommand> deviceValidator,
            DeviceTranslations translations,
            CommonValidationTranslations validationTranslations,
            TemperatureValidationTranslations temperatureValidationTranslations,
            IStateManager<UpdateDeviceCommand> stateManager,
            IDialogService dialogService)
            : base(logger, translations)
        {
            // The factory and the temperature translations are used only inside the constructor
            // and never stored, so they get explicit null checks here instead of the guarded
            // assignments below.
            if (screenElementFactory is null)
            {
                throw new ArgumentNullException(nameof(screenElementFactory));
            }

            if (temperatureValidationTranslations is null)
            {
                throw new ArgumentNullException(nameof(temperatureValidationTranslations));
            }

            this._translations = translations ?? throw new ArgumentNullException(nameof(translations));
            this._dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            this._deviceValidator = deviceValidator ?? throw new ArgumentNullException(nameof(deviceValidator));
            this._mediator = mediator ?? throw new ArgumentNullException(nameof(mediator));
            this._stateManager = stateManager ?? throw new ArgumentNullException(nameof(stateManager));
            // Must exist before AddValidables at the end of the constructor, which includes it as
            // a validable.
            this.ConveyorSelectionViewModel = screenElementFactory.CreateElement<ConveyorSelectionViewModel>("DEVICE-CONVEYOR-SELECTION");
            // Fixed list of two units. Each label is a ChangeableString created from the
            // translations object rather than fixed text.
            this.TemperatureUnitOfMeasureList = new List<ChangeableOptionItem<TemperatureUnitsOfMeasure>>
            {
                new ChangeableOptionItem<TemperatureUnitsOfMeasure>(
                    TemperatureUnitsOfMeasure.Celsius,
                    ChangeableString.Create(translations, x => x.DegreesCelsius)),
                new ChangeableOptionItem<TemperatureUnitsOfMeasure>(
                    TemperatureUnitsOfMeasure.Fahrenheit,
                    ChangeableString.Create(translations, x => x.DegreesFahrenheit))
            };

            // Each belt direction option uses the converter's string form as its value.
            // BeltDirection holds and sends that same string form in
            // SetDeviceBeltDirectionCommand.
            this.AvailableBeltDirections = new List<ChangeableOptionItem<string>>
            {
                new ChangeableOptionItem<string>(
                    AwiccBeltDirectionConverter.Instance.ConvertToString(AwiccBeltDirection.Inbound),
                    ChangeableString.Create(translations, x => x.Inbound)),
                new ChangeableOptionItem<string>(
                    AwiccBeltDirectionConverter.Instance.ConvertToString(AwiccBeltDirection.Outbound),
                    ChangeableString.Create(translations, x => x.Outbound))
            };

            // BeltDirection, CorrectionFactorType and HighResolutionByRange take the common
            // validation translations. The two numeric temperature properties take the temperature
            // validation translations, and the rest take the device translations.
            this.BeltDirection = new ViewModelPropertyEx<string>(
                nameof(this.BeltDirection),
                validationTranslations,
                ViewModelPropertyOptions.AutoClearValidationErrorOnChange);
            this.CorrectionFactorType = new ViewModelPropertyEx<string>(
                nameof(this.CorrectionFactorType),
                validationTranslations,
                ViewModelPropertyOptions.AutoClearValidationErrorOnChange);
            this.HighResolutionByRange = new ViewModelPropertyEx<bool>(
                nameof(this.HighResolutionByRange),
                validationTranslations,
                ViewModelPropertyOptions.AutoClearValidationErrorOnChange);
            this.UseHighResolutionForPackageCalibrationTests = new ViewModelPropertyEx<bool>(
                nameof(this.UseHighResolutionForPackageCalibrationTests),
                translations,
                ViewModelPropertyOptions.AutoClearValidationErrorOnChange);
            this.UseHighResolutionForStaticTests = new ViewModelPropertyEx<bool>(
                nameof(this.UseHighResolutionForStaticTests),
                translations,
                ViewModelPropertyOptions.AutoClearValidationErrorOnChange);
            this.UseHighResolutionForDynamicTests = new ViewModelPropertyEx<bool>(
                nameof(this.UseHighResolutionForDynamicTests),
                translations,
                ViewModelPropertyOptions.AutoClearValidationErrorOnChange);
            this.HighResolution = new NumericViewModelPropertyEx<decimal>(
                nameof(this.HighResolution),
                translations,
                ViewModelPropertyOptions.AutoClearValidationErrorOnChange);
            this.SkipAsFound = new ViewModelPropertyEx<bool>(
                nameof(this.SkipAsFound),
                translations,
                ViewModelPropertyOptions.AutoClearValidationErrorOnChange);
            this.TemperatureUnitOfMeasure = new ViewModelPropertyEx<TemperatureUnitsOfMeasure>(
                nameof(this.TemperatureUnitOfMeasure),
                translations,
                ViewModelPropertyOptions.AutoClearValidationErrorOnChange);
            this.DisplayMode = new ViewModelPropertyEx<DeviceDisplayMode>(
                nameof(this.DisplayMode),
                translations,
                ViewModelPropertyOptions.AutoClearValidationErrorOnChange);
            this.Building = new ViewModelPropertyEx<string>(
                nameof(this.Building),
                translations,
                ViewModelPropertyOptions.AutoClearValidationErrorOnChange);
            this.Floor = new ViewModelPropertyEx<string>(
                nameof(this.Floor),
                translations,
                ViewModelPropertyOptions.AutoClearValidationErrorOnChange);
            this.Room = new ViewModelPropertyEx<string>(
                nameof(this.Room),
                translations,
                ViewModelPropertyOptions.AutoClearValidationErrorOnChange);
            // Named LocationNotes, the same name as the DeviceLocationDto member it is sent as,
            // rather than nameof(Notes).
            this.Notes = new ViewModelPropertyEx<string>(
                "LocationNotes",
                translations,
                ViewModelPropertyOptions.AutoClearValidationErrorOnChange);
            this.TemperatureCoefficient = new NumericViewModelPropertyEx<decimal>(
                nameof(this.TemperatureCoefficient),
                temperatureValidationTranslations,
                ViewModelPropertyOptions.AutoClearValidationErrorOnChange);
            this.TemperatureRangeOnSite = new NumericViewModelPropertyEx<decimal>(
                nameof(this.TemperatureRangeOnSite),
                temperatureValidationTranslations,
                ViewModelPropertyOptions.AutoClearValidationErrorOnChange);
            // These ten are the validables this class adds. HighResolution is not among them and
            // is combined in the IsValid override instead. DisplayMode, SkipAsFound and the
            // high-resolution flags are not added.
            this.AddValidables(
                this.BeltDirection,
                this.CorrectionFactorType,
                this.TemperatureRangeOnSite,
                this.TemperatureCoefficient,
                this.TemperatureUnitOfMeasure,
                this.ConveyorSelectionViewModel,
                this.Building,
                this.Floor,
                this.Room,
                this.Notes
                );
        }

        /// <summary>
        /// HighResolution is not a registered validable, so its state is joined here: the step
        /// counts as valid only when both the base check and HighResolution pass.
        /// </summary>
        public override bool IsValid => base.IsValid && this.HighResolution.IsValid;

        public bool UseNotes { get; set; } = true;

        public ViewModelPropertyEx<string> Building { get; }

        public ViewModelPropertyEx<string> Floor { get; }

        public ViewModelPropertyEx<string> Room { get; }

        public ViewModelPropertyEx<string> Notes { get; }

        public ViewModelPropertyEx<DeviceDisplayMode> DisplayMode { get; }

        public NumericViewModelPropertyEx<decimal> HighResolution { get; }

        public ViewModelPropertyEx<bool> HighResolutionByRange { get; }

        public ViewModelPropertyEx<bool> UseHighResolutionForPackageCalibrationTests { get; }

        public ViewModelPropertyEx<bool> UseHighResolutionForStaticTests { get; }

        public ViewModelPropertyEx<bool> UseHighResolutionForDynamicTests { get; }

        public IReadOnlyCollection<ChangeableOptionItem<TemperatureUnitsOfMeasure>>
            TemperatureUnitOfMeasureList { get; }

        public IReadOnlyCollection<ChangeableOptionItem<string>> AvailableBeltDirections { get; }

        /// <summary>
        /// Filled by InitializeCorrectionFactorTypes with one option per type returned by the
        /// correction factor type query.
        /// </summary>
        public ViewModelProperty<IReadOnlyCollection<ChangeableOptionItem<string>>> AvailableCorrectionFactorTypes { get; } = new ViewModelProperty<IReadOnlyCollection<ChangeableOptionItem<string>>>(
            ViewModelPropertyOptions.AutoClearValidationErrorOnChange);

        public ViewModelProperty<bool> ConfiguredSpeedNotInSpeedUnits { get; } = new ViewModelProperty<bool>(
            ViewModelPropertyOptions.AutoClearValidationErrorOnChange);

        public ViewModelProperty<string> SerialNumber { get; } = new ViewModelProperty<string>(
            ViewModelPropertyOptions.AutoClearValidationErrorOnChange);

        public ViewModelProperty<string> Model { get; } = new ViewModelProperty<string>(
            ViewModelPropertyOptions.AutoClearValidationErrorOnChange);

        public ViewModelProperty<string> AlternateAssetNumber { get; } = new ViewModelProperty<string>(
            ViewModelPropertyOptions.AutoClearValidationErrorOnChange);

        public ViewModelProperty<string> Class { get; } = new ViewModelProperty<string>(
            ViewModelPropertyOptions.AutoClearValidationErrorOnChange);

        public ViewModelProperty<string> Manufacturer { get; } = new ViewModelProperty<string>(
            ViewModelPropertyOptions.AutoClearValidationErrorOnChange);

        public ViewModelProperty<string> AssetNumber { get; } = new ViewModelProperty<string>(
            ViewModelPropertyOptions.AutoClearValidationErrorOnChange);

        public ViewModelProperty<DeviceType> ModelType { get; } = new ViewModelProperty<DeviceType>(
            ViewModelPropertyOptions.AutoClearValidationErrorOnChange);

        /// <summary>
        /// Only used, together with IsCatchweigher, to compute IsBiDirectionalCatchWeigher in the
        /// update command.
        /// </summary>
        public ViewModelProperty<bool> IsBiDirectional { get; } = new ViewModelProperty<bool>(
            ViewModelPropertyOptions.AutoClearValidationErrorOnChange);

        public ViewModelProperty<decimal> LaneLength { get; } = new ViewModelProperty<decimal>(
            ViewModelPropertyOptions.AutoClearValidationErrorOnChange);

        public ViewModelProperty<string> MassUnitOfMeasure { get; } = new ViewModelProperty<string>(
            ViewModelPropertyOptions.AutoClearValidationErrorOnChange);

        public ViewModelProperty<string> SpeedUnitOfMeasure { get; } = new ViewModelProperty<string>(
            ViewModelPropertyOptions.AutoClearValidationErrorOnChange);

        /// <summary>
        /// LaneWidth and MaxBeltSpeed hold display text, the number and its unit joined by a space,
        /// built in MapDeviceProperties.
        /// </summary>
        public ViewModelProperty<string> LaneWidth { get; } = new ViewModelProperty<string>(
            ViewModelPropertyOptions.AutoClearValidationErrorOnChange);

        public ViewModelProperty<string> MaxBeltSpeed { get; } = new ViewModelProperty<string>(
            ViewModelPropertyOptions.AutoClearValidationErrorOnChange);

        public ViewModelProperty<string> DimensionsUnitOfMeasure { get; } = new ViewModelProperty<string>(
            ViewModelPropertyOptions.AutoClearValidationErrorOnChange);

        public ViewModelPropertyEx<string> BeltDirection { get; }

        public ViewModelPropertyEx<string> CorrectionFactorType { get; }

        /// <summary>
        /// Held as an enum here and converted to and from its string form by
        /// TemperatureUnitsOfMeasureConverter when it is sent or loaded.
        /// </summary>
        public ViewModelPropertyEx<TemperatureUnitsOfMeasure> TemperatureUnitOfMeasure { get; }

        public ViewModelPropertyEx<bool> SkipAsFound { get; }

        public NumericViewModelPropertyEx<decimal> TemperatureCoefficient { get; }

        /// <summary>
        /// The value is nullable. A null is sent as a null on-site range, and the conversion
        /// handler treats it as 0.
        /// </summary>
        public NumericViewModelPropertyEx<decimal> TemperatureRangeOnSite { get; }

        /// <summary>
        /// Set in MapDeviceProperties from the device's weighing type. It feeds
        /// IsBiDirectionalCatchWeigher in the update command.
        /// </summary>
        public bool IsCatchweigher { get; set; }

        /// <summary>
        /// Asks the state manager to evaluate the command. It then copies the resulting enabled
        /// flags and the current high-resolution value onto the properties and onto each range's
        /// high-resolution value.
        /// </summary>
        private async Task EvaluateState(
            UpdateDeviceCommand updateCommand,
            CancellationToken cancellationToken)
        {
            if (updateCommand is null)
            {
                throw new ArgumentNullException(nameof(updateCommand));
            }

            // The reads below all use updateCommand.CurrentState, so this evaluation has to finish
            // before any of them.
            await this._stateManager.EvaluateObjectState(updateCommand, cancellationToken)
                .ConfigureAwait(false);

            // Enabled flags come from the evaluated state rather than from the values the user
            // entered.
            this.SkipAsFound.IsEnabled = updateCommand.CurrentState.ProcedureState.SkipAsFoundEnabled;
            this.HighResolution.IsEnabled = updateCommand.CurrentState.DisplayModeState.HighResolutionValueIsEnabled;
            this.HighResolutionByRange.IsEnabled = updateCommand.CurrentState.DisplayModeState.HighResolutionByRangeIsEnabled;
            this.UseHighResolutionForPackageCalibrationTests.IsEnabled = updateCommand.CurrentState
                .DisplayModeState.ConfigureAbbaTestsEnabled;
            this.UseHighResolutionForStaticTests.IsEnabled = updateCommand.CurrentState.DisplayModeState
                .ConfigureStaticTestsEnabled;
            this.UseHighResolutionForDynamicTests.IsEnabled = updateCommand.CurrentState.DisplayModeState
                .ConfigureDynamicTestsEnabled;
            // These two state flags are nullable, and null counts as disabled.
            this.CorrectionFactorType.IsEnabled = updateCommand.CurrentState.CorrectionFactorTypeEnabled ?? false;
            this.ConfiguredSpeedNotInSpeedUnits.IsEnabled = updateCommand.CurrentState.ConfiguredSpeedNotInSpeedUnitsEnabled ?? false;
            // The high-resolution value itself is overwritten with the state's current value, not
            // just its enabled flag.
            this.HighResolution
                .SetValue(updateCommand.CurrentState.CurrentValue.HighResolution);
            this.DisplayMode.IsEnabled = updateCommand.CurrentState.DisplayModeState.DisplayModeIsEnabled;

            foreach (ConveyorViewModel conveyor in this.ConveyorSelectionViewModel.Conveyors)
            {
                foreach (DeviceCapacityViewModel range in conveyor.AvailableDeviceCapacities)
                {
                    // Single needs exactly one conveyor state per conveyor number and one range
                    // state per range number. A missing or repeated number throws
                    // InvalidOperationException.
                    range.HighResolutionValue.IsEnabled = updateCommand.CurrentState.ConveyorStates.Single(d => d.CurrentValue.Number == conveyor.Number).Ranges.Single(d => d.CurrentValue.Number == range.Number).IsEnabled;
                }
            }
        }

        /// <summary>
        /// Every listed property, including each range's high-resolution value on all conveyors,
        /// receives the same complete validation result. Location, temperature unit and the flag
        /// properties are not in this list.
        /// </summary>
        private void RegisterValidatedProperties(Result<Unit, IValidationState> result)
        {
            this.BeltDirection.RegisterValidatedResult(result);
            this.CorrectionFactorType.RegisterValidatedResult(result);
            this.TemperatureRangeOnSite.RegisterValidatedResult(result);
            this.TemperatureCoefficient.RegisterValidatedResult(result);
            this.HighResolution.RegisterValidatedResult(result);
            foreach (ConveyorViewModel conveyor in this.ConveyorSelectionViewModel.Conveyors)
            {
                foreach (DeviceCapacityViewModel range in conveyor.AvailableDeviceCapacities)
                {
                    range.HighResolutionValue.RegisterValidatedResult(result);
                }
            }
        }

        /// <summary>
        /// Builds a command from the current values, validates it, registers the result, then
        /// re-evaluates enabled state. It returns true whatever the outcome, so errors show only
        /// through the registered results and IsValid.
        /// </summary>
        public override async Task<bool> ValidateDataAsync(CancellationToken cancellationToken)
        {
            UpdateDeviceCommand updateCommand = this.CreateUpdateDeviceCommand();
            Result<Unit, IValidationState> validationResult = await this._deviceValidator.ValidateAsync(updateCommand, cancellationToken)
                .ConfigureAwait(false);
            this.RegisterValidatedProperties(validationResult);
            await this.EvaluateState(updateCommand, cancellationToken).ConfigureAwait(false);

            return true;
        }

        /// <summary>
        /// Overwrites the screen from a DeviceInfoDto, both during Init and on every Refresh.
        /// device.UnitsOfMeasures and device.Location are dereferenced, so neither may be null.
        /// </summary>
        private void MapDeviceProperties(DeviceInfoDto device)
        {
            this._deviceId = device.Id;
            this._automaticWeighingType = device.AutomaticWeighingType;
            this.SerialNumber.Value = device.SerialNumber;
            this.Manufacturer.Value = device.Manufacturer;
            this.Model.Value = device.ModelName;
            this.AssetNumber.Value = device.AssetNumber;
            this.MassUnitOfMeasure.Value = device.UnitsOfMeasures.MassUnitOfMeasure;
            this.SpeedUnitOfMeasure.Value = device.UnitsOfMeasures.SpeedUnitOfMeasure;
            this.DimensionsUnitOfMeasure.Value = device.UnitsOfMeasures.LengthUnitOfMeasure;
            // For example, a lane width of 500 with length unit mm gives "500 mm". A null number
            // leaves only a leading space and the unit.
            this.LaneWidth.Value = $"{device.LaneWidth} {device.UnitsOfMeasures.LengthUnitOfMeasure}";
            this.MaxBeltSpeed.Value = $"{device.MaxBeltSpeed} {device.UnitsOfMeasures.SpeedUnitOfMeasure}";
            this.AlternateAssetNumber.Value = device.AlternateAssetId;
            this.IsBiDirectional.Value = device.IsBidirectional;
            this.SkipAsFound.Value = device.SkipAsFound;
            this.HighResolutionByRange.SetValue(device.HighResolutionByRange);
            this.UseHighResolutionForPackageCalibrationTests.SetValue(device.UseHighResolutionForPackageCalibrationTests);
            this.UseHighResolutionForStaticTests.SetValue(device.UseHighResolutionForStaticTests);
            this.UseHighResolutionForDynamicTests.SetValue(device.UseHighResolutionForDynamicTests);
            // Compares against the enum member's name with case-sensitive string equality, so only
            // that exact text sets the flag.
            this.IsCatchweigher = device.AutomaticWeighingType == AutomaticWeighingType.Catchweigher.ToString();
            this.BeltDirection.Value = device.BeltDirection;
            this.CorrectionFactorType.Value = device.CorrectionFactorType;
            this.ConfiguredSpeedNotInSpeedUnits.Value = device.ConfiguredSpeedNotInSpeedUnits;
            this.HighResolution.SetValue(device.HighResolution);
            // The high-resolution step size of 1 is reapplied on every mapping.
            this.HighResolution.Increment = 1;
            this.HighResolution.Decrement = 1;
            this.Class.Value = device.ClassName;
            // This Enum.TryParse overload is case-sensitive; a null, empty or unknown display mode
            // falls back to Normal.
            if (Enum.TryParse(device.DisplayMode, out DeviceDisplayMode mode))
            {
                this.DisplayMode.SetValue(mode);
            }
            else
            {
                this.DisplayMode.SetValue(DeviceDisplayMode.Normal);
            }

            this.Floor.Value = device.Location.Floor;
            this.Room.Value = device.Location.Room;
            this.Building.Value = device.Location.Building;
            this.Notes.Value = device.Location.LocationNotes;
        }

        /// <summary>
        /// Builds the full update command from the current property values. ValidateDataAsync uses
        /// it for validation, and Accept uses it to save.
        /// </summary>
        private UpdateDeviceCommand CreateUpdateDeviceCommand()
        {
            // A null on-site range stays null in the DTO. A value such as 5 is wrapped as
            // RangedNumeric.Create(Numeric.Create(5)). The unit goes as the converter's string.
            var result = new UpdateDeviceCommand
            {
                Id = this._deviceId,
                AutomaticWeighingType = this._automaticWeighingType,
                BeltDirection = this.BeltDirection.Value,
                CorrectionFactorType = this.CorrectionFactorType.Value,
                DisplayMode = Enum.GetName(typeof(DeviceDisplayMode), this.DisplayMode.Value),
                HighResolution = this.HighResolution.Value,
                HighResolutionByRange = this.HighResolutionByRange.Value,
                UseHighResolutionForPackageCalibrationTests = this.UseHighResolutionForPackageCalibrationTests
                .Value,
                UseHighResolutionForStaticTests = this.UseHighResolutionForStaticTests.Value,
                UseHighResolutionForDynamicTests = this.UseHighResolutionForDynamicTests.Value,
                SkipAsFound = this.SkipAsFound.Value,
                TemperatureRange = new TemperatureRangeDto
                {
                    TemperatureUnitOfMeasure = TemperatureUnitsOfMeasureConverter.Instance.ConvertToString(this.TemperatureUnitOfMeasure.Value),
                    TemperatureCoefficient = this.TemperatureCoefficient.Value,
                    TemperatureRangeOnSite = this.TemperatureRangeOnSite.Value == null
                    ? null
                    : RangedNumeric.Create(Numeric.Create(this.TemperatureRangeOnSite.Value.Value))
                },
                DeviceLocation = new DeviceLocationDto
                {
                    Building = this.Building.Value,
                    Floor = this.Floor.Value,
                    Room = this.Room.Value,
                    LocationNotes = this.Notes.Value
                }
            };
            // True only when the device is both bidirectional and a catchweigher. A bidirectional
            // device of any other weighing type sends false.
            result.IsBiDirectionalCatchWeigher = this.IsBiDirectional.Value && this.IsCatchweigher;
            result.ConfiguredSpeedNotInSpeedUnits = this.ConfiguredSpeedNotInSpeedUnits.Value;
            // Conveyors and their ranges are copied into new read-only lists at call time. Each
            // range's Readability and Verification values are sent as D and E.
            result.Conveyors = this.ConveyorSelectionViewModel.Conveyors.Select(
                d => new ConveyorInfoDto
                {
                    Number = d.Number,
                    SumScale = d.SumScale,
                    Length = d.Length,
                    InstrumentType = d.InstrumentType,
                    Ranges = d.AvailableDeviceCapacities.Select(
                        range => new RangeInfoDto
                        {
                            Capacity = range.Capacity,
                            D = range.Readability.Value,
                            E = range.Verification.Value,
                            HighResolutionValue = range.HighResolutionValue.Value,
                            Number = range.Number
                        }).ToList().AsReadOnly()
                }).ToList().AsReadOnly();
            return result;
        }

        protected override async Task Init(CancellationToken cancellationToken)
        {
            // ConfigureAwait(true) resumes on the captured context, so the property assignments
            // after these awaits run where Init started.
            DeviceInfoDto device = await this._mediator.Send(
                    new GetDeviceQuery(),
                    cancellationToken)
                .ConfigureAwait(true);
            // Conveyors are initialized from the same DTO before the properties are mapped. The
            // validation and EvaluateState steps later in Init iterate over these conveyors.
            await this.ConveyorSelectionViewModel.Initialize(device, cancellationToken).ConfigureAwait(true);
            this.MapDeviceProperties(device);
            // Temperature data and correction factor types load after the device mapping. The
            // CorrectionFactorType handler is attached inside InitializeCorrectionFactorTypes,
            // once its options exist.
            await this.InitializeTemperatureOnSite(device.TemperatureRange, cancellationToken).ConfigureAwait(true);
            await this.InitializeCorrectionFactorTypes(cancellationToken).ConfigureAwait(false);
            // Every handler below is attached after the loading steps above, so the assignments
            // made while loading happen while none of these handlers is subscribed.
            this.SkipAsFound.BeforeChange += this.SkipAsFound_BeforeChange;
            this.SkipAsFound.AfterChange += this.SkipAsFound_AfterChange;
            this.HighResolution.AfterChange += this.HighResolutionValue_AfterChange;
            this.DisplayMode.AfterChange += this.DisplayMode_AfterChange;
            this.HighResolutionByRange.AfterChange +=
                this.HighResolutionByRange_AfterChange;
            this.UseHighResolutionForDynamicTests.AfterChange +=
                this.UseHighResolutionForDynamicTests_AfterChange;
            this.UseHighResolutionForStaticTests.AfterChange +=
                this.UseHighResolutionForStaticTests_AfterChange;
            this.UseHighResolutionForPackageCalibrationTests.AfterChange +=
                this.UseHighResolutionForPackageCalibrationTests_AfterChange;
            this.TemperatureCoefficient.AfterChange += this.Temperature_AfterChange;
            this.TemperatureRangeOnSite.AfterChange += this.Temperature_AfterChange;
            this.TemperatureUnitOfMeasure.AfterChange +=
                this.TemperatureUnitOfMeasure_AfterChange;
            this.BeltDirection.AfterChange += this.BeltDirection_AfterChange;
            this.Room.AfterChange += this.Location_AfterChange;
            this.Floor.AfterChange += this.Location_AfterChange;
            this.Building.AfterChange += this.Location_AfterChange;
            this.Notes.AfterChange += this.Location_AfterChange;
            this.ConfiguredSpeedNotInSpeedUnits.AfterChange += this.ConfiguredSpeedNotInSpeedUnits_AfterChange;
            // One validation pass runs before the per-range handlers are attached. It also sets
            // the enabled state through EvaluateState.
            await this.ValidateDataAsync().ConfigureAwait(false);

            foreach (ConveyorViewModel conveyor in this.ConveyorSelectionViewModel.Conveyors)
            {
                foreach (DeviceCapacityViewModel range in conveyor.AvailableDeviceCapacities)
                {
                    // Subscribes to the ranges of the conveyors present now. Dispose detaches from
                    // whatever conveyors are present at that time.
                    range.AfterHighResolutionChanged += Range_AfterHighResolutionChanged;
                }
            }

            // Assigned again after its handler was attached, using the same device value that
            // MapDeviceProperties already set. It is the only loaded value reassigned after
            // subscription.
            this.ConfiguredSpeedNotInSpeedUnits.Value = device.ConfiguredSpeedNotInSpeedUnits;

            // From here on, selection changes are forwarded to the observer. The first conveyor is
            // reported at once, and First() throws if there are no conveyors.
            this.ConveyorSelectionViewModel.SelectedConveyor.AfterChange += this.SelectedConveyor_AfterChange;
            this.NotifyConveyorChanged(this.ConveyorSelectionViewModel.Conveyors.First().Number);
        }

        /// <summary>
        /// Reads SelectedConveyor.Value.Number, so a selection must be set whenever this fires.
        /// </summary>
        private void SelectedConveyor_AfterChange(object sender, AfterChangeEventArgs e)
        {
            this.NotifyConveyorChanged(this.ConveyorSelectionViewModel.SelectedConveyor.Value.Number);
        }

        /// <summary>
        /// Sends the flag on its own. Unlike most handlers, it neither refreshes nor registers a
        /// validation result.
        /// </summary>
        private async void ConfiguredSpeedNotInSpeedUnits_AfterChange(object sender, AfterChangeEventArgs e)
        {
            await this._mediator.Send(new SetConfigureSpeedCommand(this.ConfiguredSpeedNotInSpeedUnits.Value))
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Converts the current on-site range into the newly chosen unit, treating a missing range
        /// as 0, and writes the converted number back.
        /// </summary>
        private async void TemperatureUnitOfMeasure_AfterChange(object sender, AfterChangeEventArgs e)
        {
            NumericViewModelPropertyEx<decimal> temperatureRange =
                this.TemperatureRangeOnSite;
            decimal convertedTemperatureRangeValue = await this._mediator.Send(
                    new GetConvertedTemperatureRangeValueQuery(
                        TemperatureUnitsOfMeasureConverter.Instance.ConvertToString(this.TemperatureUnitOfMeasure.Value),
                        this.TemperatureRangeOnSite.Value ?? 0))
                .ConfigureAwait(false);
            // ValueChangeEvents.All makes this assignment raise the range's change events. The
            // range's handler, Temperature_AfterChange, is what sends the unit, because the unit
            // property has no handler that sends it.
            temperatureRange.SetValue(convertedTemperatureRangeValue, ValueChangeEvents.All);
        }

        /// <summary>
        /// Pattern shared by most handlers: send one command and run Refresh only on success (Tap
        /// skips failures). Finally then registers the result, success or failure, on the edited
        /// property.
        /// </summary>
        private async void BeltDirection_AfterChange(object sender, AfterChangeEventArgs e)
        {
            await this._mediator.Send(
                    new SetDeviceBeltDirectionCommand(this.BeltDirection.Value))
                .Tap(this.Refresh)
                .Finally(x => this.BeltDirection.RegisterValidatedResult(x))
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Attached in InitializeCorrectionFactorTypes rather than in Init. It follows the same
        /// send, refresh and register pattern as the belt direction handler.
        /// </summary>
        private async void CorrectionFactorType_AfterChange(object sender, AfterChangeEventArgs e)
        {
            await this._mediator.Send(
                    new SetCorrectionFactorTypeCommand(this.CorrectionFactorType.Value))
                .Tap(this.Refresh)
                .Finally(x =>
                    {
                        this.CorrectionFactorType.RegisterValidatedResult(x);
                        return x;
                    })
                .ConfigureAwait(true);
        }

        /// <summary>
        /// SkipAsFound_BeforeChange can set CancelChange on a switch to true before this handler
        /// runs. Here the new flag is sent and the result is registered on SkipAsFound.
        /// </summary>
        private async void SkipAsFound_AfterChange(object sender, AfterChangeEventArgs e)
        {
            await this._mediator.Send(
                    new SetSkipAsFoundCommand(this.SkipAsFound.Value))
                .Tap(this.Refresh)
                .Finally(x =>
                    {
                        this.SkipAsFound.RegisterValidatedResult(x);
                        return x;
                    })
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Sends unit, coefficient and on-site range together, whichever of the two numeric
        /// properties raised the event. The result is registered on all three temperature
        /// properties.
        /// </summary>
        private async void Temperature_AfterChange(object sender, AfterChangeEventArgs e)
        {
            IMediator mediator = this._mediator;
            TemperatureRangeDto temperature = new TemperatureRangeDto
            {
                TemperatureUnitOfMeasure = TemperatureUnitsOfMeasureConverter.Instance.ConvertToString(this.TemperatureUnitOfMeasure.Value),
                TemperatureCoefficient = this.TemperatureCoefficient.Value,
                TemperatureRangeOnSite = this.TemperatureRangeOnSite.Value == null
                    ? null
                    : RangedNumeric.Create(Numeric.Create(this.TemperatureRangeOnSite.Value.Value))
            };

            await mediator.Send(
                    new SetTemperatureRangeCommand(temperature))
                .Tap(this.Refresh)
                .Finally(x =>
                    {
                        this.TemperatureUnitOfMeasure.RegisterValidatedResult(x);
                        this.TemperatureCoefficient.RegisterValidatedResult(x);
                        this.TemperatureRangeOnSite.RegisterValidatedResult(x);
                        return x;
                    })
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Any of the four location properties triggers this handler. All four values are sent
        /// together, and all four properties receive the result.
        /// </summary>
        private async void Location_AfterChange(object sender, AfterChangeEventArgs e)
        {
            IMediator mediator = this._mediator;

            SetDeviceLocationCommand setDeviceLocationCommand = new SetDeviceLocationCommand(
                new DeviceLocationDto
                {
                    Building = this.Building.Value,
                    Floor = this.Floor.Value,
                    Room = this.Room.Value,
                    LocationNotes = this.Notes.Value
                });

            await mediator.Send(setDeviceLocationCommand)
                .Tap(this.Refresh)
                .Finally(
                    x =>
                        {
                            this.Building.RegisterValidatedResult(x);
                            this.Floor.RegisterValidatedResult(x);
                            this.Room.RegisterValidatedResult(x);
                            this.Notes.RegisterValidatedResult(x);
                            return x;
                        })
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Each of the three test-flag handlers registers the result on all three flags, not only
        /// on the one that changed.
        /// </summary>
        private async void UseHighResolutionForPackageCalibrationTests_AfterChange(
            object sender,
            AfterChangeEventArgs e)
        {
            await this._mediator.Send(
                    new SetHighResolutionForPackageCalibrationTestsCommand(
                        this.UseHighResolutionForPackageCalibrationTests.Value))
                .Tap(this.Refresh)
                .Finally(
                    x =>
                        {
                            this.UseHighResolutionForDynamicTests.RegisterValidatedResult(x);
                            this.UseHighResolutionForStaticTests.RegisterValidatedResult(x);
                            this.UseHighResolutionForPackageCalibrationTests.RegisterValidatedResult(x);
                            return x;
                        })
                .ConfigureAwait(true);
        }

        private async void UseHighResolutionForStaticTests_AfterChange(
            object sender,
            AfterChangeEventArgs e)
        {
            await this._mediator.Send(
                    new SetHighResolutionForStaticTestsCommand(
                        this.UseHighResolutionForStaticTests.Value))
                .Tap(this.Refresh)
                .Finally(
                    x =>
                        {
                            this.UseHighResolutionForDynamicTests.RegisterValidatedResult(x);
                            this.UseHighResolutionForStaticTests.RegisterValidatedResult(x);
                            this.UseHighResolutionForPackageCalibrationTests.RegisterValidatedResult(x);
                            return x;
                        })
                .ConfigureAwait(true);
        }

        private async void UseHighResolutionForDynamicTests_AfterChange(
            object sender,
            AfterChangeEventArgs e)
        {
            await this._mediator.Send(
                    new SetHighResolutionForDynamicTestsCommand(
                        this.UseHighResolutionForDynamicTests.Value))
                .Tap(this.Refresh)
                .Finally(
                    x =>
                        {
                            this.UseHighResolutionForDynamicTests.RegisterValidatedResult(x);
                            this.UseHighResolutionForStaticTests.RegisterValidatedResult(x);
                            this.UseHighResolutionForPackageCalibrationTests.RegisterValidatedResult(x);
                            return x;
                        })
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Sends the single high-resolution value and registers the result only on HighResolution,
        /// not on the per-range values.
        /// </summary>
        private async void HighResolutionValue_AfterChange(
            object sender,
            AfterChangeEventArgs e)
        {
            await this._mediator.Send(new SetHighResolutionValueCommand(this.HighResolution.Value))
                .Tap(this.Refresh)
                .Finally(x => this.HighResolution.RegisterValidatedResult(x))
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Re-reads the device after a successful command and rebuilds the screen. High-resolution
        /// data goes to the conveyors, the properties are remapped, validation and state evaluation
        /// run again, and the observer gets the selected conveyor.
        /// </summary>
        private async Task Refresh()
        {
            DeviceInfoDto newDevice = await this._mediator.Send(
                new GetDeviceQuery())
                .ConfigureAwait(true);
            // Conveyors only receive the high-resolution data here, not the full Initialize call
            // used in Init.
            this.ConveyorSelectionViewModel.MapHighResolutionData(newDevice);
            this.MapDeviceProperties(newDevice);
            await this.ValidateDataAsync().ConfigureAwait(false);

            this.NotifyConveyorChanged(this.ConveyorSelectionViewModel.SelectedConveyor.Value.Number);
        }

        /// <summary>
        /// Refreshes on success but, unlike the other flag handlers, registers no result on
        /// HighResolutionByRange.
        /// </summary>
        private async void HighResolutionByRange_AfterChange(
            object sender,
            AfterChangeEventArgs e)
        {
            await this._mediator.Send(
                    new SetHighResolutionValueByRangeCommand(
                        this.HighResolutionByRange.Value))
                .Tap((Unit _) => this.Refresh())
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Raised by a range after its high-resolution value changes. Only
        /// AfterValueChangeEventArgs&lt;decimal?&gt; whose ChangeContext holds a validation Result
        /// are handled; any other event is ignored.
        /// </summary>
        private async void Range_AfterHighResolutionChanged(
            object sender,
            EventArgs e)
        {
            if (e is AfterValueChangeEventArgs<decimal?> afterChangeOriginalValue)
            {
                if (afterChangeOriginalValue.ChangeContext is Result<Unit, IValidationState> result)
                {
                    // A successful result rebuilds the whole screen through Refresh.
                    if (result.IsSuccess)
                    {
                        await this.Refresh().ConfigureAwait(true);
                    }
                    else
                    {
                        // On failure, every range's high-resolution value on all conveyors is
                        // checked, not only the sender's. Each one whose Filter accepts any of the
                        // errors receives the event's value and then the failed result.
                        foreach (NumericViewModelPropertyEx<decimal> highRes in this.ConveyorSelectionViewModel
                            .Conveyors.SelectMany(x => x.AvailableDeviceCapacities)
                            .Select(x => x.HighResolutionValue))
                        {
                            if (result.Error.ToErrors().Any(x => highRes.Filter(x)))
                            {
                                highRes.RegisterValidatedResult(afterChangeOriginalValue.Value);
                                highRes.RegisterValidatedResult(result);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The mode is sent as its enum name, the same text MapDeviceProperties parses back with
        /// Enum.TryParse; Normal goes out as "Normal". No result is registered here.
        /// </summary>
        private async void DisplayMode_AfterChange(object sender, AfterChangeEventArgs e)
        {
            await this._mediator.Send(
                    new SetDisplayModeCommand(this.DisplayMode.Value.ToString()))
                .Tap(this.Refresh)
                .ConfigureAwait(true);
        }

        /// <summary>
        /// Only a change to true is checked. If the query reports that conditions or a correction
        /// factor already exist, a yes/no dialog is shown and answering no sets CancelChange. When
        /// nothing exists, no dialog appears.
        /// </summary>
        private async void SkipAsFound_BeforeChange(object sender, BeforeChangeEventArgs<bool> e)
        {
            if (e.NewValue)
            {
                await this._mediator.Send(new GetConditionsOrCorrectionFactorExistsQuery())
                    .TapIf(
                        exists => exists,
                        () =>
                        {
                            if (!this._dialogService.ShowYesNoDialog(
                                ChangeableString.Create(
                                    this._translations,
                                    t => t.SkipAsFoundSelectedTitle),
                                ChangeableString.Create(
                                    this._translations,
                                    t => t.SkipAsFoundSelectedDescription),
                                ChangeableString.Create(
                                    this._translations,
                                    t => t.SkipAsFoundSelectedYesDescription),
                                ChangeableString.Create(
                                    this._translations,
                                    t => t.SkipAsFoundSelectedNoDescription)))
                            {
                                e.CancelChange = true;
                            }
                        }).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Fills the temperature properties from the device's stored range. When the device has
        /// none, a separate query supplies the values and the unit is set to Celsius.
        /// </summary>
        private async Task InitializeTemperatureOnSite(
            TemperatureRangeDto temperatureOnSite,
            CancellationToken cancellationToken)
        {
            if (temperatureOnSite is null)
            {
                TemperatureRangeQueryResult temperatureOnSiteQueryResult = await this._mediator.Send(
                        new GetTemperatureRangeQuery(),
                        cancellationToken)
                    .ConfigureAwait(true);
                this.TemperatureCoefficient.Value = temperatureOnSiteQueryResult.Coefficient;
                this.TemperatureRangeOnSite.Value = temperatureOnSiteQueryResult.Range.RoundedValue;
                // Step sizes missing from the query result fall back to 0.
                this.TemperatureRangeOnSite.Increment =
                    temperatureOnSiteQueryResult.Range.IncrementDeltaStep ?? 0;
                this.TemperatureRangeOnSite.Decrement =
                    temperatureOnSiteQueryResult.Range.DecrementDeltaStep ?? 0;
                this.TemperatureRangeOnSite.FormatString = temperatureOnSiteQueryResult.Range.Format;
                this.TemperatureUnitOfMeasure.Value = TemperatureUnitsOfMeasure.Celsius;
            }
            else
            {
                // The stored on-site range may itself be null. The null-conditional reads below
                // then give a step of 0 and a null format string.
                this.TemperatureCoefficient.Value = temperatureOnSite.TemperatureCoefficient;
                this.TemperatureRangeOnSite.Value = temperatureOnSite.TemperatureRangeOnSite;
                this.TemperatureRangeOnSite.Increment =
                    temperatureOnSite.TemperatureRangeOnSite?.IncrementDeltaStep ?? 0;
                this.TemperatureRangeOnSite.Decrement =
                    temperatureOnSite.TemperatureRangeOnSite?.DecrementDeltaStep ?? 0;
                this.TemperatureRangeOnSite.FormatString =
                    temperatureOnSite.TemperatureRangeOnSite?.Format;
                // The stored unit is a string, converted back with the same converter used when
                // sending it.
                this.TemperatureUnitOfMeasure.Value = TemperatureUnitsOfMeasureConverter.Instance.ConvertToEnum(temperatureOnSite.TemperatureUnitOfMeasure);
            }

            // The coefficient steps by 0.001 in both branches, so one increment takes 0.020 to
            // 0.021.
            this.TemperatureCoefficient.Increment = (decimal)0.001;
            this.TemperatureCoefficient.Decrement = (decimal)0.001;
        }

        /// <summary>
        /// Translates each type by key, using the raw key when GetByKey returns null. It then
        /// attaches the CorrectionFactorType handler once the options are in place.
        /// </summary>
        private async Task InitializeCorrectionFactorTypes(
            CancellationToken cancellationToken)
        {
            IReadOnlyCollection<string> correctionFactorTypes = await this._mediator.Send(
                    new GetCorrectionFactorTypesQuery(),
                    cancellationToken)
                .ConfigureAwait(true);

            List<ChangeableOptionItem<string>> result = correctionFactorTypes.Select(
                type =>
                    new ChangeableOptionItem<string>(
                        type,
                        ChangeableString.Create(
                            this._translations,
                            t => t.GetByKey(type) ?? type))).ToList();
            // ValueChangeEvents.All raises the option list's change events when it is set.
            this.AvailableCorrectionFactorTypes.SetValue(result, ValueChangeEvents.All);
            this.CorrectionFactorType.AfterChange += this.CorrectionFactorType_AfterChange;
        }

        /// <summary>
        /// Saves by sending the full update command. The step counts as accepted only when the
        /// command's result is a success.
        /// </summary>
        protected override async Task<bool> Accept(CancellationToken cancellationToken)
        {
            return await this._mediator.Send(this.CreateUpdateDeviceCommand(), cancellationToken)
                .Finally(c => c.IsSuccess).ConfigureAwait(false);
        }

        /// <summary>
        /// Guarded by _isDisposed, so the managed cleanup runs at most once, while base.Dispose is
        /// called on every call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this._isDisposed)
            {
                if (disposing)
                {
                    this.ConveyorSelectionViewModel?.Dispose();
                    foreach (ConveyorViewModel conveyor in this.ConveyorSelectionViewModel.Conveyors)
                    {
                        foreach (DeviceCapacityViewModel range in conveyor.AvailableDeviceCapacities)
                        {
                            range.AfterHighResolutionChanged -= Range_AfterHighResolutionChanged;
                        }
                    }

                    // Detaches the property handlers that Init attached.
                    this.SkipAsFound.BeforeChange -= this.SkipAsFound_BeforeChange;
                    this.SkipAsFound.AfterChange -= this.SkipAsFound_AfterChange;
                    this.HighResolution.AfterChange -= this.HighResolutionValue_AfterChange;
                    this.DisplayMode.AfterChange -= this.DisplayMode_AfterChange;
                    this.HighResolutionByRange.AfterChange -=
                        this.HighResolutionByRange_AfterChange;
                    this.UseHighResolutionForDynamicTests.AfterChange -=
                        this.UseHighResolutionForDynamicTests_AfterChange;
                    this.UseHighResolutionForStaticTests.AfterChange -=
                        this.UseHighResolutionForStaticTests_AfterChange;
                    this.UseHighResolutionForPackageCalibrationTests.AfterChange -=
                        this.UseHighResolutionForPackageCalibrationTests_AfterChange;
                    this.TemperatureCoefficient.AfterChange -= this.Temperature_AfterChange;
                    this.TemperatureRangeOnSite.AfterChange -= this.Temperature_AfterChange;
                    this.TemperatureUnitOfMeasure.AfterChange -=
                        this.TemperatureUnitOfMeasure_AfterChange;
                    this.BeltDirection.AfterChange -= this.BeltDirection_AfterChange;
                    this.Room.AfterChange -= this.Location_AfterChange;
                    this.Floor.AfterChange -= this.Location_AfterChange;
                    this.Building.AfterChange -= this.Location_AfterChange;
                    this.Notes.AfterChange -= this.Location_AfterChange;
                    this.ConfiguredSpeedNotInSpeedUnits.AfterChange -= this.ConfiguredSpeedNotInSpeedUnits_AfterChange;

                    // Removes the same ten validables the constructor added.
                    this.RemoveValidables(
                        this.BeltDirection,
                        this.CorrectionFactorType,
                        this.TemperatureCoefficient,
                        this.TemperatureRangeOnSite,
                        this.TemperatureUnitOfMeasure,
                        this.ConveyorSelectionViewModel,
                        this.Building,
                        this.Floor,
                        this.Room,
                        this.Notes);

                    this.ConveyorSelectionViewModel.SelectedConveyor.AfterChange -=
                        this.SelectedConveyor_AfterChange;

                    // Drops the observer, so no further conveyor numbers are reported.
                    this.DetachObserver();
                }

                this._isDisposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Replaces any observer attached earlier; a null argument throws ArgumentNullException.
        /// </summary>
        public void AttachObserver(IConveyorObserver conveyorObserver)
        {
            this._conveyorObserver =
                conveyorObserver ?? throw new ArgumentNullException(nameof(conveyorObserver));
        }

        public void DetachObserver()
        {
            this._conveyorObserver = null;
        }

        /// <summary>
        /// Does nothing when no observer is attached.
        /// </summary>
        private void NotifyConveyorChanged(int conveyorNumber)
        {
            this._conveyorObserver?.SelectedConveyorChanged(conveyorNumber);
        }
    }
}
