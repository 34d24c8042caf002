/*
 * Decides which weighing-configuration fields and per-range fields of a setup may be edited. Each
 * evaluation rebuilds RangeStates as four entries numbered 1 to 4. A calibrated setup gets all
 * entries locked. Otherwise entries are opened by instrument type and range count, and per-range
 * high resolution also needs the display mode's per-range flag. Equality and the hash use only
 * RangeSelectionIsEnabled and HighResolutionByRangeIsEnabled.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;

using NorreRo.Common.Domain.StateManager;

using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.NAWIControlInstrument.Dtos;
using CSharpFunctionalExtensions;

namespace PRIRONOR.Certificates.AWICC.Application.Context.NAWISetup.State
{
	public class NAWISetupWeighingConfigurationState : ValidatableAbstractState<NAWIControlInstrumentSetupDto>, IEquatable<NAWISetupWeighingConfigurationState>
    {
        public NAWISetupWeighingConfigurationState(NAWIControlInstrumentSetupDto obj) : base(obj)
        {
        }

        public bool RangeSelectionIsEnabled { get; set; }
        public bool InstrumentTypeIsEnabled { get; set; }
        public bool UnitOfMeasureIsEnabled { get; set; }
        public bool HighResolutionByRangeIsEnabled { get; set; }
        /// <summary>
        /// This is null until the first evaluation. Each evaluation replaces the list instead of
        /// changing it.
        /// </summary>
        public List<NAWIRangeState> RangeStates { get; private set; }

        public override Task EvaluateValidState(CancellationToken cancellationToken)
        {

            // A calibrated setup is locked, so every flag is cleared and all four ranges are
            // listed as fully disabled.
            if (CurrentValue!.IsCalibrated)
            {
                RangeSelectionIsEnabled = false;
                HighResolutionByRangeIsEnabled = false;
                InstrumentTypeIsEnabled = false;
                UnitOfMeasureIsEnabled = false;
                RangeStates = new List<NAWIRangeState>();

                // i runs from 1 to 4, which gives four ranges with RangeNumber counted from 1.
                for (int i = 1; i < 5; i++)
                {
                    RangeStates.Add(new NAWIRangeState()
                    {
                        CapacityEnabled = false, 
                        DValueEnabled = false, 
                        EValueEnabled = false,
                        HighResolutionEnabled = false,
                        RangeNumber = i
                    });
                }
            }
            else
            {
                // A missing instrument type, or a single-range one, keeps range selection locked.
                RangeSelectionIsEnabled = CurrentValue!.WeighingConfiguration!.InstrumentType != null && CurrentValue!.WeighingConfiguration!.InstrumentType != InstrumentType.SingleRange.Name;

                RangeStates = new List<NAWIRangeState>();
                for (int i = 1; i < 5; i++)
                {
                    bool enabled = false;
                    // A single-range instrument opens only range 1, whatever RangeCount holds.
                    if (CurrentValue.WeighingConfiguration.InstrumentType == InstrumentType.SingleRange.Name)
                    {
                        if (i == 1)
                        {
                            enabled = true;
                        }
                    }
                    else
                    {
                        // Otherwise the first RangeCount ranges open, and a null instrument type
                        // also lands here. For example, RangeCount 2 opens ranges 1 and 2 and
                        // locks 3 and 4. A count of 4 or more opens all four, and 0 opens none.
                        enabled = CurrentValue.WeighingConfiguration.RangeCount >= i;
                    }

                    // High resolution for a range also needs UseHighResolutionByRange. With that
                    // off, an open range takes capacity, d and e values but not high resolution.
                    RangeStates.Add(new NAWIRangeState()
                    {
                        CapacityEnabled = enabled,
                        DValueEnabled = enabled,
                        EValueEnabled = enabled,
                        HighResolutionEnabled = enabled && CurrentValue.DisplayMode.UseHighResolutionByRange,
                        RangeNumber = i
                    });    
                }

                // Instrument type and unit of measure are always editable on a setup that is not
                // calibrated.
                InstrumentTypeIsEnabled = true;
                UnitOfMeasureIsEnabled = true;
            }

            return base.EvaluateValidState(cancellationToken);
        }

        public override bool Equals(object? obj)
        {
            return Equals(obj as NAWISetupWeighingConfigurationState);
        }

        /// <summary>
        /// RangeStates and the instrument-type and unit flags do not take part in equality.
        /// </summary>
        public bool Equals(NAWISetupWeighingConfigurationState? other)
        {
            return other is not null &&
                   other.RangeSelectionIsEnabled == RangeSelectionIsEnabled &&
                   other.HighResolutionByRangeIsEnabled == HighResolutionByRangeIsEnabled;
        }

        public override int GetHashCode()
        {
            int hashCode = 174346147;
            hashCode = hashCode * -1521134295 + RangeSelectionIsEnabled.GetHashCode();
            hashCode = hashCode * -1521134295 + HighResolutionByRangeIsEnabled.GetHashCode();
            return hashCode;
        }
    }
}
