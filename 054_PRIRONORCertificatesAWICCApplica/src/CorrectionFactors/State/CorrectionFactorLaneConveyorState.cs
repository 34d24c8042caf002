/*
 * Works out whether lane and conveyor selection should be enabled for a correction factor, from
 * the device's number of lanes and its list of conveyors. Both flags are copied from the previous
 * CorrectionFactorState when there is one, so the device settings are requested only while at
 * least one flag is still unknown. Equality and hashing combine the wrapped DTO with both flags.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using NorreRo.Common.Domain.StateManager;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Entities;

namespace PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.State
{
    public class CorrectionFactorLaneConveyorState : ValidatableAbstractState<CorrectionFactorDto>, System.IEquatable<CorrectionFactorLaneConveyorState>
    {
        /// <summary>
        /// Source of the device settings; it is required, and construction throws
        /// ArgumentNullException without it.
        /// </summary>
        private readonly IDeviceSettingsService _deviceSettingsService;        

        public bool? LaneEnabled { get; private set; }
        public bool? ConveyorEnabled { get; private set; }

        public CorrectionFactorLaneConveyorState(CorrectionFactorDto obj, IDeviceSettingsService deviceSettingsService, CorrectionFactorState previousStage) : base(obj)
        {
            _deviceSettingsService = deviceSettingsService ?? throw new ArgumentNullException(nameof(deviceSettingsService));

            // A null previous state or child state leaves both flags null, which makes the first
            // evaluation fetch the settings.
            LaneEnabled = previousStage?.LaneConveyorState?.LaneEnabled;
            ConveyorEnabled = previousStage?.LaneConveyorState?.ConveyorEnabled;
        }

        public override async Task EvaluateValidState(CancellationToken cancellationToken)
        {
            // If only one flag is missing, both are fetched and overwritten together.
            if (!LaneEnabled.HasValue || !ConveyorEnabled.HasValue)
            {
                var (lane, conveyor) = await GetLanesAndConveyors(cancellationToken)
                    .ConfigureAwait(false);

                // A selection is offered only when there is a choice: 1 lane gives false and 2 or
                // more give true, and conveyors follow the same rule.
                LaneEnabled = lane > 1;
                ConveyorEnabled = conveyor > 1;
            }
        }

        private async Task<(int, int)> GetLanesAndConveyors(CancellationToken cancellationToken)
        {
            var settings = await _deviceSettingsService
                .GetDeviceSettings(cancellationToken)
                .ConfigureAwait(false);

            // Returns the lane count and the number of entries in the conveyor collection as a
            // pair.
            return (settings.NumberOfLanes, settings.Conveyors.Count);
        }

        #region Overrides to base class

        public override bool Equals(object obj)
        {
            return Equals(obj as CorrectionFactorLaneConveyorState);
        }

        public bool Equals(CorrectionFactorLaneConveyorState other)
        {
            if (other != null)
            {
                if (EqualityComparer<CorrectionFactorDto>.Default.Equals(CurrentValue, other.CurrentValue) &&
                    LaneEnabled == other.LaneEnabled)
                {
                    return ConveyorEnabled == other.ConveyorEnabled;
                }
            }
            return false;
        }

        public override int GetHashCode()
        {
            var hashCode = -2018146026;
            hashCode = hashCode * -1521134295 + EqualityComparer<CorrectionFactorDto>.Default.GetHashCode(CurrentValue);
            hashCode = hashCode * -1521134295 + LaneEnabled.GetHashCode();
            hashCode = hashCode * -1521134295 + ConveyorEnabled.GetHashCode();
            return hashCode;
        }

        #endregion
    }
}
