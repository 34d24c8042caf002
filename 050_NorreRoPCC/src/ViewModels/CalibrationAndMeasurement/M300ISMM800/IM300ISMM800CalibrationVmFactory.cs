/*
 * Contract for building the M300ISMM800 calibration display model for a certificate screen, from
 * display options and the parent CalibrationVM.
 */
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PCC.Contracts;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.M300ISMM800
{
    public interface IM300ISMM800CalibrationVmFactory
    {
        ICalibrationDisplayModel CreateAndSetupViewModel(IPCCCertificate certificate, string screenName,
            Options displayOptions, CalibrationVM parentVm);
    }
}
