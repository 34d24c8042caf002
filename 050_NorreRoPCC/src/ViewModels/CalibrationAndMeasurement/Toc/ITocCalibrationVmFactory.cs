/*
 * Contract for building the TOC calibration display model for a certificate screen, from display
 * options and the parent CalibrationVM.
 */
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PCC.Contracts;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.Toc
{
    public interface ITocCalibrationVmFactory
    {
        ICalibrationDisplayModel CreateAndSetupViewModel(IPCCCertificate certificate, string screenName,
            Options displayOptions, CalibrationVM parentVm);
    }
}
