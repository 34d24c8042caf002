using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Titrator.Models.Specification;

namespace PRIRONOR.Certificates.Titrator.Models
{
    public interface ITitratorCertificate : ICertificate<TitratorCustomer, TitratorDevice, TitratorSpecificationData>
    {
        CertificationCaseEquipment SelectedCertificationCaseEquipment { get; set; }
        TestProcedures TestProcedures { get; set; }
        List<PerformedTestOption> PerformedTestOptions { get; set; }
        DateTime? NextCertificationDate { get; set; }
        DateTime? CertificationDate { get; set; }
        string Remarks { get; set; }
    }

    public interface ITitratorCustomer : ICertificateCustomer
    {
        string ContactName { get; set; }
        string ContactPhone { get; set; }
        string ContactEmail { get; set; }
    }

    /// <summary>
    /// Sets a new titrator's boards and enabled tests from its model's settings.
    /// </summary>
    public interface ITitratorDeviceInitializer
    {
        void InitializeDeviceDetails(TitratorDevice device);
    }
}
