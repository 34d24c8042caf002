/*
 * Contract for building the M300 calibration display model for a certificate screen, from display
 * options and the parent CalibrationVM.
 */
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PCC.Contracts;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300
{
    public interface IM300CalibrationVmFactory
    {
        ICalibrationDisplayModel CreateAndSetupViewModel(IPCCCertificate certificate, string screenName,
            Options displayOptions, CalibrationVM parentVm);
    }
}
