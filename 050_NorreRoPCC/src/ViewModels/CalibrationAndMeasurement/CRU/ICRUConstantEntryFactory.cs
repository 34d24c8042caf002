/*
 * Contract that creates a CRU constant-entry view model for a certificate, its parent calibration
 * view model, and a constant type.
 */
using PRIRONOR.Certificates.PCC.Contracts;
using PRIRONOR.Certificates.PCC.Models.Calibration;

namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.CRU
{
    public interface ICRUConstantEntryFactory
    {
        CRUConstantEntryVM CreateEntry(IPCCCertificate certificate, CRUCalibrationVM parentVm, CRUConstantType constantType);
    }
}
