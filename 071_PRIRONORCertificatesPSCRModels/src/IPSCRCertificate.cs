/*
 * Specializes the shared certificate contract with PSCR customer, device and specification types.
 * Each section is stored through an abstract base type, so each analyzer model supplies its own
 * subclass. ReportDate is nullable and stays null until a date is set.
 */
using System;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.PSCR.Models.CalibrationData;
using PRIRONOR.Certificates.PSCR.Models.Specification;
using PRIRONOR.Certificates.PSCR.Models.SystemDefinitionData;
using PRIRONOR.Certificates.PSCR.Models.TasksCompletedData;

namespace PRIRONOR.Certificates.PSCR.Models
{
    public interface IPSCRCertificate : ICertificate<PSCRCustomer, PSCRDevice, PSCRSpecificationData>
    {
        /// <summary> Whether the certificate was resumed (the screens keep what it stored). </summary>
        bool IsResumed { get; set; }
        /// <summary>
        /// These slots accept any model-specific subclass of the base type.
        /// </summary>
        SystemDefinitionDataBase SystemDefinitionData { get; set; }
        SiteQualificationData SiteQualificationData { get; set; }
        TasksCompletedDataBase TasksCompletedData { get; set; }
        CalibrationDataBase CalibrationData { get; set; }
        DateTime? ReportDate { get; set; }
    }
}
