/*
 * Shared contract for calibration screens: they report validity and messages, produce a
 * PCCCalibration, resume from one, and react through OnEnter.
 */
using System.Collections.ObjectModel;
using NorreRo.Core.Models;
using PRIRONOR.Certificates.PCC.Models.Calibration;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement
{
    public interface ICalibrationDisplayModel
    {
        bool IsValid { get; }

        ObservableCollection<NorreRo.Core.Models.Message> Messages { get; }

        PCCCalibration GetCalibration();

        void Resume(PCCCalibration calibration);

        void OnEnter();
    }
}
