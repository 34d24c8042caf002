/*
 * Declares the calibration certificate that the uncertainty calculations read. It carries
 * worksheet and sample flags, display mode, temperature data, annex and tolerance choices,
 * minimum-weight inputs and selected weights and thermometer. It also holds the eccentricity,
 * error-of-indication, repeatability and temperature runs, the uncertainty results and the dates.
 * It specialises IWeighingCertificate to this model's customer, device and specification types.
 */
using System.Collections.Generic;
using Castle.Core;

using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared;
using CustomerToleranceAnnexConfiguration = PRIRONOR.Certificates.ACC.Models.CustomerToleranceAnnexConfiguration;

namespace NorreRo.Dkd.Models
{
    public interface IDkdCertificate : IWeighingCertificate<DkdCustomer, DkdDevice, DkdSpecificationData>
    {
        bool IsResumedWorksheet { get; }

        bool IsSample { get; set; }

        bool IsWorksheet { get; set; }

        bool StartedAsWorksheet { get; set; }

        //template area label properties
        string DkdNumberTop { get; set; }

        string DkdNumberBottom { get; set; }

        /// <summary>
        /// Changeover halves the readability in the rounding-error components.
        /// </summary>
        DisplayMode SelectedDisplayMode { get; set; }

        /// <summary>
        /// Multiplied with the temperature coefficient and divided by √12 to give the
        /// ambient-temperature component.
        /// </summary>
        double TemperatureRange { get; set; }

        int? AsFoundStartingTemperature { get; set; }

        int? AsFoundEndingTemperature { get; set; }

        int? AsLeftStartingTemperature { get; set; }

        int? AsLeftEndingTemperature { get; set; }

        /// <summary>
        /// Scaled by 0.000001 in that component.
        /// </summary>
        double TemperatureCoefficient { get; set; }

        List<Bmc> BestMeasurementCapabilities { get; set; }

        List<Annex> SelectedAnnexes { get; set; }

        ToleranceType SelectedToleranceAnnex { get; set; }

        /// <summary>
        /// Castle's DoNotWire keeps the container from property-injecting the members it marks.
        /// </summary>
        [DoNotWire]
        NumberDisplay RequiredWeighingAccuracy { get; set; }

        [DoNotWire]
        NumberDisplay SafetyFactor { get; set; }

        [DoNotWire]
        NumberDisplay SmallestNetWeight { get; set; }


        List<double> GetRequiredWeighingAccuracies();

        List<double> GetSafetyFactors();

        int NumberOfErrorOfIndicationPoints { get; set; }

        bool RemoveEurametRangeCheck { get; set; }

        List<ErrorOfIndicationPoint> AdditionalPoints { get; set; }

        /// <summary>
        /// The new modifier hides the inherited DkdNumberCenter; this declaration has only a
        /// getter.
        /// </summary>
        new string DkdNumberCenter { get; }

        [DoNotWire]
        CustomerToleranceAnnexConfiguration CustomerTolerances { get; set; }

        /// <summary>
        /// Chooses mpe / 6 over mpe / √3 for the reference-mass component and is passed on to
        /// weight selection for convection.
        /// </summary>
        bool UseCmv { get; set; }

        [DoNotWire]
        new UncertanityComponents UncertanityComponents { get; set; }

        /// <summary>
        /// Their classes decide whether convection counts: only E2 or F1 as the last class in
        /// string order gives a nonzero value.
        /// </summary>
        List<WeightEquipment> SelectedWeights { get; set; }

        [DoNotWire]
        ThermometerEquipment SelectedThermometer { get; set; }

        /// <summary>
        /// Only the first test flagged IsEuramet feeds the off-centre component.
        /// </summary>
        [DoNotWire]
        EccentricityRun Eccentricity { get; set; }

        [DoNotWire]
        ErrorOfIndicationRun ErrorOfIndication { get; set; }

        [DoNotWire]
        RepeatabilityRun Repeatability { get; set; }

        [DoNotWire]
        TemperatureRun Temperature { get; set; }

        [DoNotWire]
        MeasurementUncertainty MeasurementUncertainty { get; set; }

        List<RangeUncertainty> RangeUncertainties { get; set; }

        List<UncertaintyRange> UncertaintyRanges { get; set; }

        [DoNotWire]
        MinimimWeight MinimumSampleWeights { get; set; }

        bool StampWithSignature { get; set; }

        System.DateTime? NextCalibrationDate { get; set; }
        string NextCalibrationText { get; set; }

        System.DateTime CalibrationDate { get; set; }

        System.DateTime? AsFoundCalibrationDate { get; set; }

        [DoNotWire]
        ProcessSummaryInformation ProcessAnnexSummary { get; set; }
    }
}
