/*
 * Contract for building the resistance and temperature channel calibration display model for a
 * certificate screen, with display options and the parent CalibrationVM.
 */
using NorreRo.PCC.ViewModels.CalibrationAndMeasurement;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PCC.Contracts;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.ResTempChannel
{
    public interface IResTempChannelCalibrationVmFactory
    {
        ICalibrationDisplayModel CreateAndSetupViewModel(IPCCCertificate certificate, string screenName,
            Options displayOptions, CalibrationVM parentVm);
    }
}
