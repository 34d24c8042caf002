/*
 * Holds one D-Sens calibration run: the measurement sets for each polarization, plus separate gain
 * and offset results for polarization and for measurement. Polarizations starts as an empty
 * read-only list, while the four result fields stay null until they are assigned.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.TCC.Persistence.Models.Tests.DSenses
{
    /// <summary>
    /// This class represents the information associated with the calibration of a D-Sens device.
    /// </summary>
    public sealed class DSensCalibrationDataModel : CalibrationDataModel
    {
        public ReadOnlyCollection<DSensPolarizationDataModel> Polarizations { get; set; } = new List<DSensPolarizationDataModel>().AsReadOnly();

        public DSensTestResultDataModel PolarizationGainTestResult { get; set; }

        public DSensTestResultDataModel PolarizationOffsetTestResult { get; set; }

        public DSensTestResultDataModel MeasurementGainTestResult { get; set; }

        public DSensTestResultDataModel MeasurementOffsetTestResult { get; set; }
    }
}
