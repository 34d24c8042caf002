/*
 * Contract for a checkweigher certificate. It combines the generic weighing, certificate, base and
 * specification interfaces with contact, address, calibration and remark fields, tolerance-update
 * flags and the sections for each test run. The calculations read its Device and Specification,
 * which come from the inherited interfaces.
 */
using System;
using System.Collections.Generic;
using Castle.Core;
using NorreRo.Core.Processes.Implementations;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.CwPv.Models
{
    public interface ICwPvCertificate :
        IWeighingCertificate<CertificateCustomer, CwPvDevice, CwPvSpecificationData>,
        ICertificate<CertificateCustomer, CwPvDevice, CwPvSpecificationData>,
        IBaseCertificate,
        IHasSpecification
    {
        bool StaticTolerancesUpdated { get; set; }
        bool DynamicTolerancesUpdated { get; set; }
        bool DynamicMeanToleranceUpdated { get; set; }
        Specification? SpecificationSource { get; set; }
        ToleranceDivision? ToleranceDivision { get; set; }
        string ContactName { get; set; }
        string ContactEmail { get; set; }
        string ContactPhone { get; set; }
        string WeightSetNumber { get; set; }
        string CertificateNumber { get; set; }
        DateTime? NextCalibrationDate { get; set; }
        string NextCalibrationText { get; set; }
        DateTime CalibrationDate { get; set; }
        string Remarks { get; set; }
        bool IsHighSpeed { get; set; }
        bool UseAlternateAddress { get; set; }
        string AddressTitle { get; set; }
        string Address1 { get; set; }
        string Address2 { get; set; }
        string Address3 { get; set; }
        string Address4 { get; set; }
        bool ShowStateProvince { get; set; }

        /// <summary>
        /// DoNotWire, from Castle.Core, keeps the container from injecting this property and the
        /// other marked section properties as dependencies. They are set by the code that owns the
        /// certificate instead.
        /// </summary>
        [DoNotWire]
        NumberDisplay StaticTestReadability { get; set; }

        /// <summary>
        /// Read-only, so callers can only observe the default device class.
        /// </summary>
        string DefaultDeviceClass { get; }

        [DoNotWire]
        SystemChecks SystemChecks { get; set; }

        [DoNotWire]
        SystemFunctionalTest SystemFunctionalTest { get; set; }

        [DoNotWire]
        LinearityRun Linearity { get; set; }

        [DoNotWire]
        CornerLoadRun CornerLoad { get; set; }

        [DoNotWire]
        DynamicWeightRun DynamicWeight { get; set; }

        /// <summary>
        /// A mutable list; callers replace or change it in place.
        /// </summary>
        List<WeightEquipment> SelectedWeights { get; set; }
    }
}
