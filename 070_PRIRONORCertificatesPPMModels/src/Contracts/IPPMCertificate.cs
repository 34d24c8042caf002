using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PPM.Models.CalibrationData;
using PRIRONOR.Certificates.PPM.Specification;

namespace PRIRONOR.Certificates.PPM.Models.Contracts
{
    public interface IPPMCertificate : ICertificate<PPMCustomer, PPMDevice, PPMSpecificationData>
    {
        /// <summary> Whether the certificate was resumed (the screens keep what it stored). </summary>
        bool IsResumed { get; set; }

        SystemDefinitionData SystemDefinition { get; set; }
        TasksPerformedData TasksPerformed { get; set; }
        /// <summary>
        /// Typed as the base class, so which subtype is held depends on the instrument. That
        /// subtype must be in CalibrationDataBase's XmlInclude list.
        /// </summary>
        CalibrationDataBase Calibration { get; set; }
        string Comments { get; set; }
    }
}
