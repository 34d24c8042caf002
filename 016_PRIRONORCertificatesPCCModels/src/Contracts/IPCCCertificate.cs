using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PCC.Models;
using PRIRONOR.Certificates.PCC.Models.Calibration;
using PRIRONOR.Certificates.PCC.Specification;

namespace PRIRONOR.Certificates.PCC.Contracts
{
    /// <summary>
    /// The PCC certificate as its screens read and fill it: one record per screen, and the calibration
    /// and conductivity results kept apart for As Found and As Left.
    /// </summary>
    public interface IPCCCertificate : ICertificate<PCCCustomer, PCCDevice, PCCSpecificationData>
    {
        /// <summary> Whether the certificate was resumed (the screens keep what it stored). </summary>
        bool IsResumed { get; set; }
        SystemDefinitionData SystemDefinition { get; set; }
        ReferenceData Reference { get; set; }
        MeasurementUnitsData MeasurementUnits { get; set; }
        PCCCalibration CalibrationAsFound { get; set; }
        PCCCalibration CalibrationAsLeft { get; set; }
        ConductivityData ConductivityAsFound { get; set; }
        ConductivityData ConductivityAsLeft { get; set; }
        ConfirmationData Confirmation { get; set; }
    }
}
