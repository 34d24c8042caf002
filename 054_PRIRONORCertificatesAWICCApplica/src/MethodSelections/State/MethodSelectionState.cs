/*
 * Derives the method-selection state from its DTO and the device settings. EvaluateValidState
 * fetches the settings and records whether an E value is present. It enables MID only when there
 * is an E value, the weighing class is Ya or XIII_1, and neither NIST tolerance is selected. It
 * then defers to the base evaluation. Equality looks at MIDIsEnabled alone.
 */
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using NorreRo.Common.Domain.StateManager;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.State
{
    public class MethodSelectionState : ValidatableAbstractState<MethodSelectionDto>
    {
        private IDeviceSettingsService _deviceSettingsService;

        public MethodSelectionState(MethodSelectionDto obj, IDeviceSettingsService deviceSettingsService)
            : base(obj)
        {
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));
        }

        public override async Task EvaluateValidState(CancellationToken cancellationToken)
        {
            var deviceSettings = await _deviceSettingsService.GetDeviceSettings(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);

            // HasEValue is recomputed on every evaluation, unlike MIDIsEnabled.
            HasEValue = !deviceSettings.HasEmptyEValue;

            if (!deviceSettings.HasEmptyEValue)
            {
                if (deviceSettings.AutomaticWeighingClass == AutomaticWeighingClass.Ya.Name ||
                deviceSettings.AutomaticWeighingClass == AutomaticWeighingClass.XIII_1.Name)
                {
                    if (!CurrentValue.TolerancesToApply.NistMaintenance.Value)
                    {
                        if (!CurrentValue.TolerancesToApply.NistAcceptance.Value)
                        {
                            // Nothing here sets this back to false, so once enabled it stays true
                            // for later evaluations of the same instance.
                            MIDIsEnabled = true;
                        }
                    }
                }

            }

            // Runs after both flags are set, so base processing sees the updated values.
            await base.EvaluateValidState(cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        }

        public bool MIDIsEnabled { get; set; }

        public bool HasEValue { get; set; }

        /// <summary>
        /// Hashes only MIDIsEnabled to match Equals, so states that differ only in HasEValue
        /// compare equal and hash alike.
        /// </summary>
        public override int GetHashCode() => unchecked(174346147 * -1521134295) + MIDIsEnabled.GetHashCode();

        public override bool Equals(object obj) => Equals(obj as MethodSelectionState);

        public bool Equals(MethodSelectionState other) => other is not null && other.MIDIsEnabled == MIDIsEnabled;
    }
}
