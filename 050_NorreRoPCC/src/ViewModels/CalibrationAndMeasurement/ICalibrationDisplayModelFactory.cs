/*
 * Contract for building a calibration display model for a named certificate screen, with its show
 * options and parent CalibrationVM.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PCC.Contracts;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement
{
    public interface ICalibrationDisplayModelFactory
    {
        ICalibrationDisplayModel CreateDisplayModel(IPCCCertificate certificate, string screenName, Options showOptions, CalibrationVM parentVm);
    }
}
