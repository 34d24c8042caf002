/*
 * Holds certificate-wide calibration details: remarks, optional issue and next-certification
 * dates, and per-component dates. The per-component list starts as an empty read-only list, so it
 * is not null unless null is assigned.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Certificate
{
    /// <summary>
    /// This class represents the info details of a calibration.
    /// </summary>
    public sealed class CalibrationInfoDataModel

    {
        public string Remarks { get; set; }
        public Nullable<DateTimeOffset> NextCertificationDate { get; set; }
        public ReadOnlyCollection<DeviceCalibrationInfoDataModel> DeviceCalibrationInfo { get; set; } = new List<DeviceCalibrationInfoDataModel>().AsReadOnly();
        public Nullable<DateTimeOffset> IssuedDate { get; set; }
    }
}
