/*
 * Defines the contract for a USP weighing certificate by extending the generic weighing
 * certificate with USP customer, device and specification types. It adds the worksheet flags, the
 * selected weights, the dates, the chosen accuracy tests and a run section for each test. The run
 * and summary properties carry DoNotWire, so Castle Windsor property injection leaves them for the
 * code to assign.
 */
using System;
using System.Collections.Generic;
using Castle.Core;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.USP.Models.Eccentricity;
using PRIRONOR.Certificates.USP.Models.ErrorOfIndication;
using PRIRONOR.Certificates.USP.Models.Repeatability;
using PRIRONOR.Certificates.USP.Models.Sensitivity;

namespace PRIRONOR.Certificates.USP.Models
{
    /// <summary>
    /// Names the accuracy tests that SelectedAccuracyTests can hold.
    /// </summary>
    public enum Test
    {
        Eccentricity,
        ErrorOfIndication,
        Sensitivity
    }
    public interface IUspCertificate :
        IWeighingCertificate<UspCustomer, UspDevice, UspSpecificationData>
    {
        bool IsSample { get; set; }
        bool IsWorksheet { get; set; }
        bool StartedAsWorksheet { get; set; }
        int NumberOfErrorOfIndicationPoints { get; set; }
        bool UseCmv { get; set; }
        List<WeightEquipment> SelectedWeights { get; set; }
        [DoNotWire]
        EccentricityRun Eccentricity { get; set; }
        [DoNotWire]
        ErrorOfIndicationRun ErrorOfIndication { get; set; }
        [DoNotWire]
        RepeatabilityRun Repeatability { get; set; }
        [DoNotWire]
        SensitivityRun Sensitivity { get; set; }
        /// <summary>
        /// Nullable, unlike CalibrationDate, so a certificate can have no next calibration date.
        /// </summary>
        DateTime? NextCalibrationDate { get; set; }
        string Remarks { get; set; }
        DateTime CalibrationDate { get; set; }
        List<Test> SelectedAccuracyTests { get; set; }
        string FormNumber { get; set; }
        bool ShowStateProvince { get; set; }
        [DoNotWire]
        AccuracySummary AccuracySummary { get; set; }
    }
}
