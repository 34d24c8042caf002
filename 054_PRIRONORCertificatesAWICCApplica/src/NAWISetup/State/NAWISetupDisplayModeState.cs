/*
 * Works out which display-mode fields of a setup may be edited. Each evaluation reads the current
 * setup. A calibrated setup locks all three flags. Otherwise the display-mode selector is open,
 * and the two high-resolution flags follow the chosen display mode, the per-range choice and the
 * instrument type. Equality and the hash cover only the two high-resolution flags, so states that
 * differ only in DisplayModeIsEnabled compare equal.
 */
using System;
using System.Threading.Tasks;
using System.Threading;

using NorreRo.Common.Domain.StateManager;

using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.State
{
    public class NAWISetupDisplayModeState : ValidatableAbstractState<NAWIControlInstrumentSetupDto>, IEquatable<NAWISetupDisplayModeState>
    {
        /// <summary>
        /// This starts as true, before any evaluation has run.
        /// </summary>
        public bool DisplayModeIsEnabled { get; set; } = true;


        public NAWISetupDisplayModeState(NAWIControlInstrumentSetupDto obj) : base(obj)
        {
        }

        public bool HighResolutionIsEnabled { get; set; }
        public bool HighResolutionByRangeIsEnabled { get; set; }

        public override Task EvaluateValidState(CancellationToken cancellationToken)
        {
            // A calibrated setup is locked, so every display-mode control is turned off.
            if (CurrentValue!.IsCalibrated)
            {
                HighResolutionIsEnabled = false;
                HighResolutionByRangeIsEnabled = false;
                DisplayModeIsEnabled = false;
            }
            else
            {
                // Single high resolution is editable only in high-resolution mode with per-range
                // high resolution off. For example, HighResolution mode with
                // UseHighResolutionByRange true gives false here.
                HighResolutionIsEnabled = (CurrentValue!.DisplayMode!.DisplayMode == DeviceDisplayMode.HighResolution.Name) && (CurrentValue!.DisplayMode!.UseHighResolutionByRange == false);
                // Per-range high resolution needs high-resolution mode and an instrument type
                // other than single-range. For example, HighResolution on a single-range
                // instrument gives false.
                HighResolutionByRangeIsEnabled = (CurrentValue!.DisplayMode!.DisplayMode == DeviceDisplayMode.HighResolution.Name) && (CurrentValue!.WeighingConfiguration!.InstrumentType != InstrumentType.SingleRange.Name);
                DisplayModeIsEnabled = true;
            }
            return base.EvaluateValidState(cancellationToken);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as NAWISetupDisplayModeState);
        }

        /// <summary>
        /// Only the two high-resolution flags are compared.
        /// </summary>
        public bool Equals(NAWISetupDisplayModeState? other)
        {
            return other is not null &&
                   other.HighResolutionIsEnabled == HighResolutionIsEnabled &&
                   other.HighResolutionByRangeIsEnabled == HighResolutionByRangeIsEnabled;
        }

        /// <summary>
        /// The hash folds in the same two flags as Equals, in a fixed order, so equal states hash
        /// alike.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 174346147;
            hashCode = hashCode * -1521134295 + HighResolutionIsEnabled.GetHashCode();
            hashCode = hashCode * -1521134295 + HighResolutionByRangeIsEnabled.GetHashCode();
            return hashCode;
        }
    }
}
