/*
 * Declares the stored specification for a certificate of this kind, on top of
 * IWeighingSpecificationData. It holds display and high-resolution settings, annex choices,
 * minimum-weight inputs, extra error-of-indication points, customer tolerance specs and per-test
 * specifications.
 */
using PRIRONOR.Certificates.Common.Models;
using System.Collections.Generic;
using EccentricityTestSpecification = PRIRONOR.Certificates.ACC.Models.EccentricityTestSpecification;
using RepeatabilityTestSpecification = PRIRONOR.Certificates.ACC.Models.RepeatabilityTestSpecification;
using TemperatureTestSpecification = PRIRONOR.Certificates.ACC.Models.TemperatureTestSpecification;

namespace NorreRo.Dkd
{
    public interface IDkdSpecificationData : IWeighingSpecificationData
    {
        bool UseMaxNMinusD { get; set; }

        NorreRo.Dkd.Models.DisplayMode DisplayMode { get; set; }

        /// <summary>
        /// Nullable here, while IDkdDevice holds HighResolutionValue as a NumberDisplay.
        /// </summary>
        double? HighResolutionValue { get; set; }

        double TemperatureCoefficient { get; set; }

        List<NorreRo.Dkd.Models.Annex> SelectedAnnexes { get; set; }

        NorreRo.Dkd.Models.ToleranceType SelectedToleranceAnnex { get; set; }

        /// <summary>
        /// Nullable here, whereas IDkdCertificate carries this and the next two values as
        /// NumberDisplay.
        /// </summary>
        double? RequiredWeighingAccuracy { get; set; }

        double? SafetyFactor { get; set; }

        double? SmallestNetWeight { get; set; }

        /// <summary>
        /// Kept as specifications; the certificate holds its extra points as ErrorOfIndicationPoint
        /// items in AdditionalPoints.
        /// </summary>
        List<ErrorOfIndicationPointSpecification> AdditionalEoiPoints { get; set; }

        int NumberOfErrorOfIndicationPoints { get; set; }

        List<CustomerToleranceEccentricityPointSpecification> CustomerEccentricitySpecs { get; set; }

        List<CustomerToleranceErrorOfIndicationPointSpecification> CustomerErrorOfIndicationSpecs { get; set; }

        List<CustomerToleranceRepeatabilityPointSpecification> CustomerRepeatabilitySpecs { get; set; }

        List<EccentricityTestSpecification> EccentricitySpecs { get; set; }

        List<ErrorOfIndicationTestSpecification> ErrorOfIndicationSpecs { get; set; }

        List<RepeatabilityTestSpecification> RepeatabilitySpecs { get; set; }

        List<TemperatureTestSpecification> TemperatureSpecs { get; set; }
    }
}
