/*
 * Holds the display mode panel of the control instrument setup: the display mode, the high
 * resolution value and whether high resolution is set by range. Init loads them from a
 * display-mode DTO, parsing the mode from a string, and CreateDto writes them back, turning the
 * mode into its name again. SetState enables or disables each of the three controls separately
 * from the setup DTO's current state. SetValidationErrors passes a validation result to the mode
 * and to the high resolution value. Save does no work and always reports success.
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
using PRIRONOR.Certificates.Shared.Domain.Device;
using PRIRONOR.WPF.MVVM;
using PRIRONOR.WPF.MVVM.ModelProperty;
using Castle.Core.Logging;

namespace NorreRo.AWICC.Screens.NAWIControlInstrument.Setup.ViewModel
{
    /// <summary>
    /// 	NAWI Control Instrument Display Mode Setup View Model
    /// </summary>
    public class NAWIControlInstrumentDisplayModeSetupViewModel : HubValidableModel, IScreenElement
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
        /// Device Display Mode
        /// </summary>
        public ViewModelPropertyEx<DeviceDisplayMode> DisplayMode { get; }

        /// <summary>
        /// High Resolution
        /// </summary>
        public NumericViewModelPropertyEx<decimal> HighResolution { get; }

        /// <summary>
        /// High Resolution By Range
        /// </summary>
        public ViewModelPropertyEx<bool> HighResolutionByRange { get; }

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <exception cref="ArgumentNullException"></exception>
        public NAWIControlInstrumentDisplayModeSetupViewModel(ILogger logger,
            NAWIControlInstrumentSetupTranslations translations,
            IRequestCourier courier,
            IScreenElementFactory screenElementFactory) : base(logger, translations)
        {
            _screenElementFactory = screenElementFactory ?? throw new ArgumentNullException(nameof(screenElementFactory));
            _requestCourier = courier ?? throw new ArgumentNullException(nameof(courier));

            // Built like the device panel's properties: each is named with nameof of itself and
            // given the shared translations instance.
            DisplayMode = new ViewModelPropertyEx<DeviceDisplayMode>(nameof(DisplayMode), translations,
                ViewModelPropertyOptions.Default);

            HighResolutionByRange = new ViewModelPropertyEx<bool>(nameof(HighResolutionByRange), translations,
                ViewModelPropertyOptions.Default);

            HighResolution =
                new NumericViewModelPropertyEx<decimal>(nameof(HighResolution), translations,
                    ViewModelPropertyOptions.Default);
        }

        /// <summary>
        /// Save, always succeeds
        /// </summary>
        public Task<bool> Save(CancellationToken cancellationToken)
        {
            return Task.FromResult(true);
        }

        /// <summary>
        /// Create DTO of the View Model
        /// </summary>
        internal NAWIControlInstrumentSetupDisplayModeDto CreateDto()
        {
            // ToString gives the enum member name, which Enum.TryParse in Init reads back; for
            // example, Unknown is written as "Unknown" and loads again as Unknown.
            return new NAWIControlInstrumentSetupDisplayModeDto
            {
                DisplayMode = DisplayMode.Value.ToString(),
                HighResolution = HighResolution.Value,
                UseHighResolutionByRange = HighResolutionByRange.Value
            };
        }

        internal Task Init(NAWIControlInstrumentSetupDisplayModeDto weighingConfiguration,
            CancellationToken cancellationToken)
        {
            // TryParse is case-sensitive here; a null, empty or unmatched string such as "abc"
            // fails and falls back to Unknown, while a numeric string parses to that value even if
            // no member has it.
            if (Enum.TryParse(weighingConfiguration.DisplayMode, out DeviceDisplayMode displayMode))
            {
                DisplayMode.SetValue(displayMode);
            }
            else
            {
                DisplayMode.SetValue(DeviceDisplayMode.Unknown);
            }

            HighResolution.SetValue(weighingConfiguration.HighResolution);
            // The same HighResolutionIncrementValue is used for both the increment and the
            // decrement step.
            HighResolution.Increment = weighingConfiguration.HighResolutionIncrementValue;
            HighResolution.Decrement = weighingConfiguration.HighResolutionIncrementValue;
            HighResolutionByRange.SetValue(weighingConfiguration.UseHighResolutionByRange);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Method to set the states.
        /// </summary>
        public void SetState(NAWIControlInstrumentSetupDto dto)
        {
            // Explicit check, so a null dto fails with ArgumentNullException naming the parameter;
            // a null CurrentState or DisplayModeState still throws NullReferenceException below.
            if (dto == null)
            {
                throw new ArgumentNullException(nameof(dto));
            }

            // Each control gets its own flag, so any mix of enabled and disabled controls is
            // possible.
            HighResolution.IsEnabled = dto.CurrentState.DisplayModeState.HighResolutionIsEnabled;
            HighResolutionByRange.IsEnabled = dto.CurrentState.DisplayModeState.HighResolutionByRangeIsEnabled;
            DisplayMode.IsEnabled = dto.CurrentState.DisplayModeState.DisplayModeIsEnabled;
        }

        /// <summary>
        /// Set Validation Errors
        /// </summary>
        public void SetValidationErrors(Result<Unit, IValidationState> result)
        {
            // Only these two properties receive the result; HighResolutionByRange is not passed
            // it.
            DisplayMode.RegisterValidatedResult(result);
            HighResolution.RegisterValidatedResult(result);
        }
    }
}
