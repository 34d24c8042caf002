/*
 * Contract for the XrPv certificate, built over the common certificate typed with the XrPv
 * customer, device and specification data. It adds calibration and form details, remarks, the four
 * inspection sections, the test samples and a display flag.
 */
using System;
using System.Collections.Generic;
using Castle.Core;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.XrPv.XrPvSpecification;

namespace PRIRONOR.Certificates.XrPv.XrPvModels.Contracts
{
    public interface IXrPvCertificate : ICertificate<XrPvCustomer, XrPvDevice, XrPvSpecificationData>
    {
        string WorkInstructionNumber { get; set; }
        string FormNumber { get; set; }
        DateTime? NextCalibrationDate { get; set; }
        DateTime? CalibrationDate { get; set; }
        string Remarks { get; set; }

        /// <summary>
        /// DoNotWire stops Castle Windsor from property-injecting these sections, because the
        /// certificate builds them itself.
        /// </summary>
        [DoNotWire]
        GeneralVisualInspection GeneralVisualInspection { get; set; }

        [DoNotWire]
        SystemSafetyChecklist SystemSafetyChecklist { get; set; }

        [DoNotWire]
        FunctionalChecklist FunctionalChecklist { get; set; }

        [DoNotWire]
        ProductSpecification.ProductSpecification ProductSpecification { get; set; }

        List<TestSample> TestSamples { get; set; }

        bool ShowStateProvince { get; set; }
    }
}
