/*
 * Adapts the reading-enabled direct connection to eccentricity tests: when the reading is an
 * eccentricity reading item, it is disabled on construction and its test point becomes the reading
 * position. Other readings keep the base behavior.
 */
using NorreRo.Acc.ViewModels;
using NorreRo.Acc.ViewModels.Tests;
using NorreRo.CommonUi.Services;
using System;

namespace NorreRo.Acc.Models.DirectConnection.Eccentricity
{
    internal sealed class EccReadingEnabledDirectConnection : ReadingEnabledDirectConnection<EccentricityTestViewModel>
    {
        public EccReadingEnabledDirectConnection(AccWeighingReadingViewModel<EccentricityTestViewModel> reading,
            IDirectConnectionService directConnection, Action<decimal?> onDeviceReadingReceived = null, Action<int> onDeviceReadingFailure = null)
            : base(reading, directConnection, onDeviceReadingReceived, onDeviceReadingFailure)
        {
            // This runs after the base constructor, so the item is disabled only once base setup
            // is done.
            if (reading is EccentricityTestViewModel.ReadingItem eccentricityReading)
                eccentricityReading.IsEnabled = false;
        }

        /// <summary>
        /// An eccentricity item with TestPoint 3 reports position 3.
        /// </summary>
        protected override int GetReadingPosition() => !(_reading is EccentricityTestViewModel.ReadingItem eccentricityReading) ? base.GetReadingPosition() : eccentricityReading.TestPoint;
    }
}
