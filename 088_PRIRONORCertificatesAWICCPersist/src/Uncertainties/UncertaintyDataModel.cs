/*
 * Groups every uncertainty result set, with one read-only list for each kind: reference mass, mean
 * error, in-use weighing, in-use reading, and at calibration.
 */
using System;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Uncertainties
{
    [Serializable]
    public sealed class UncertaintyDataModel
    {
        public ReadOnlyCollection<UncertaintyReferenceMassDataModel>? ReferenceMass { get; set; }

        public ReadOnlyCollection<UncertaintyMeanErrorDataModel>? MeanError { get; set; }

        /// <summary>
        /// InUseWeighing and InUseReading share one element type and are told apart only by the
        /// list that holds them.
        /// </summary>
        public ReadOnlyCollection<UncertaintyInUseDataModel>? InUseWeighing { get; set; }

        public ReadOnlyCollection<UncertaintyInUseDataModel>? InUseReading { get; set; }

        public ReadOnlyCollection<UncertaintyAtCalibrationDataModel>? AtCalibration { get; set; }
    }
}
