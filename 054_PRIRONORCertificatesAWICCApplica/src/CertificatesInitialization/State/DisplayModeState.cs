/*
 * Works out which display-mode settings of a device update may be edited. Two inputs come either
 * from the previous state or, when null, from courier queries: whether a non-AWI control
 * instrument is used, and whether editing is enabled at all. EvaluateState then derives every
 * enabled flag from those inputs and the command's display mode. Every derived flag is false
 * whenever IsEnabled is null or false.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.State
{
    using NorreRo.Common.Domain.StateManager;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.UpdateDevice;
    using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetIPackageCalibratedInfo;
    using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetUseNonAWIControlInstrument;
    using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
    using PRIRONOR.Certificates.DDD.Core.Application.Base;
    using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using CSharpFunctionalExtensions;

    public class DisplayModeState : AbstractState<UpdateDeviceCommand>
    {
        private IRequestCourier _requestCourier;
        public bool DisplayModeIsEnabled { get; private set; } = true;

        public bool? UseNonAWIControlInstrument { get; private set; }

        public bool HighResolutionValueIsEnabled { get; private set; }
        public bool HighResolutionByRangeIsEnabled { get; private set; }

        public bool ConfigureStaticTestsEnabled { get; private set; }
        public bool ConfigureAbbaTestsEnabled { get; private set; }
        public bool ConfigureDynamicTestsEnabled { get; private set; }

        /// <summary>
        /// Null means not yet known. Once queried, it holds the negation of the package-calibrated
        /// result.
        /// </summary>
        public bool? IsEnabled { get; private set; }

        public DisplayModeState(UpdateDeviceCommand obj, IRequestCourier courier, bool? useNonAWIControlInstrument, bool? isEnabled) : base(obj)
        {
            UseNonAWIControlInstrument = useNonAWIControlInstrument;
            _requestCourier = courier ?? throw new ArgumentNullException(nameof(courier));
            IsEnabled = isEnabled;
        }

        public override async Task EvaluateState(CancellationToken cancellationToken)
        {

            if (UseNonAWIControlInstrument == null)
            {
                await _requestCourier.Send(new GetUseNonAWIControlInstrumentQuery(), cancellationToken)
                .Tap(result => UseNonAWIControlInstrument = result).ConfigureAwait(false);
            }

            if (IsEnabled == null)
            {
                // A calibrated package turns editing off, so a true result sets IsEnabled to
                // false. If the query fails, IsEnabled stays null and every flag below becomes
                // false.
                await _requestCourier.Send(new GetPackageCalibratedInfoQuery(), cancellationToken)
                .Tap(result => IsEnabled = !result).ConfigureAwait(false);
            }

            DisplayModeIsEnabled = IsEnabled.GetValueOrDefault();
            // Every conveyor must have more than one range. With two conveyors holding 2 and 1
            // ranges the result is false. With no conveyors, All returns true, so the check
            // passes.
            HighResolutionByRangeIsEnabled = CurrentValue.DisplayMode == DeviceDisplayMode.HighResolution.Name && CurrentValue.Conveyors.All(conv => conv.Ranges.Count > 1) && IsEnabled.GetValueOrDefault();
            // Value-based and per-range high resolution are alternatives. The value is editable
            // only while the command's HighResolutionByRange is off.
            HighResolutionValueIsEnabled = CurrentValue.DisplayMode == DeviceDisplayMode.HighResolution.Name && !CurrentValue.HighResolutionByRange && IsEnabled.GetValueOrDefault();
            // The && chain reads UseNonAWIControlInstrument.Value only when the display mode is
            // high resolution. With high resolution and IsEnabled true, exactly one of static or
            // ABBA tests is enabled, chosen by this value.
            ConfigureStaticTestsEnabled = CurrentValue.DisplayMode == DeviceDisplayMode.HighResolution.Name && UseNonAWIControlInstrument.Value && IsEnabled.GetValueOrDefault();
            ConfigureAbbaTestsEnabled = CurrentValue.DisplayMode == DeviceDisplayMode.HighResolution.Name && !UseNonAWIControlInstrument.Value && IsEnabled.GetValueOrDefault();
            ConfigureDynamicTestsEnabled = CurrentValue.DisplayMode == DeviceDisplayMode.HighResolution.Name && IsEnabled.GetValueOrDefault();
        }
    }
}
