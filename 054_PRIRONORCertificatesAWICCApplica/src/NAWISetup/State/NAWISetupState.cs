/*
 * Root state for a NAWI control instrument setup. It composes three child states, all built from
 * the same setup object and registered with the base state. Valid evaluation defers to the base.
 * An invalid setup is evaluated in the same way as a valid one. Equality compares the display-mode
 * and weighing-configuration children through their own Equals, and neither the device child nor
 * IsEnabled takes part.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;

using MediatR;

using NorreRo.Common.Domain.StateManager;
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.State
{
	public class NAWISetupState : ValidatableAbstractState<NAWIControlInstrumentSetupDto>, IEquatable<NAWISetupState>
    {
        public NAWISetupState(NAWIControlInstrumentSetupDto obj) : base(obj)
        {
            // This check runs after base(obj) has already received the object.
            if (obj == null) { throw new ArgumentNullException(nameof(obj)); }
            // The children must exist before RegisterStates runs, because their property values
            // are what get registered.
            DisplayModeState = new NAWISetupDisplayModeState(obj);
            WeighingConfigurationState = new NAWISetupWeighingConfigurationState(obj);
            NAWISetupDeviceState = new NAWISetupDeviceState(obj);
            // As in the device state, this is fixed at construction from IsCalibrated.
            IsEnabled = !obj.IsCalibrated;
            // Registers the children with the base state in this order: display mode, weighing
            // configuration, device.
            RegisterStates(DisplayModeState, WeighingConfigurationState, NAWISetupDeviceState);
        }

        public bool IsEnabled { get; set; }
        public NAWISetupDisplayModeState DisplayModeState { get; set; }
        public NAWISetupWeighingConfigurationState WeighingConfigurationState { get; set; }
        public NAWISetupDeviceState NAWISetupDeviceState { get; set; }

        public override Task EvaluateValidState(CancellationToken cancellationToken)
        {
            return base.EvaluateValidState(cancellationToken);
        }

        /// <summary>
        /// A setup not yet valid (a new one lacks its device's entries) gets its fields' enablement as a
        /// valid one does, so the technician can complete it.
        /// </summary>
        public override Task EvaluateInvalidState(ValidationErrorCollection validationErrors, CancellationToken cancellationToken)
            => EvaluateValidState(cancellationToken);

        public override bool Equals(object? obj)
        {
            return Equals(obj as NAWISetupState);
        }

        /// <summary>
        /// EqualityComparer.Default copes with null children and calls each child's IEquatable
        /// Equals, which compares only that child's enablement flags.
        /// </summary>
        public bool Equals(NAWISetupState? other)
        {
            return other is not null &&
                   EqualityComparer<NAWISetupDisplayModeState>.Default.Equals(DisplayModeState, other.DisplayModeState) &&
                   EqualityComparer<NAWISetupWeighingConfigurationState>.Default.Equals(WeighingConfigurationState, other.WeighingConfigurationState);
        }

        /// <summary>
        /// Combines the two children's hashes, matching the members used by Equals, so equal states
        /// hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 1213057770;
            hashCode = hashCode * -1521134295 + EqualityComparer<NAWISetupDisplayModeState>.Default.GetHashCode(DisplayModeState);
            hashCode = hashCode * -1521134295 + EqualityComparer<NAWISetupWeighingConfigurationState>.Default.GetHashCode(WeighingConfigurationState);
            return hashCode;
        }
    }
}
