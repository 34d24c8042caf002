/*
 * Contract for building the ozone calibration display model for a certificate screen, with display
 * options and the parent CalibrationVM.
 */
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Ozone
{
    public interface IOzoneCalibrationVmFactory
    {
        ICalibrationDisplayModel CreateAndSetupViewModel(IPCCCertificate certificate, string screenName,
            Options displayOptions, CalibrationVM parentVm);
    }
}
