/*
 * Contract for building the CRU calibration display model for a certificate screen, from its
 * display options and parent CalibrationVM.
 */
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PCC.Contracts;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.CRU
{
    public interface ICRUCalibrationVmFactory
    {
        ICalibrationDisplayModel CreateAndSetupViewModel(IPCCCertificate certificate, string screenName,
            Options displayOptions, CalibrationVM parentVm);
    }
}
