using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;

namespace PRIRONOR.Certificates.ACC.Calculations
{
    /// <summary>
    /// Uncertainty and minimum sample weight calculations for a certificate; a null option means
    /// none was chosen.
    /// </summary>
    public interface IUncertaintyCalculations
    {
        /// <summary>
        /// Default safety factor
        /// </summary>
        double DefaultSafetyFactor { get; }

        /// <summary>
        /// Calculates standard uncertainty of indication at point.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="option">Option.</param>
        /// <param name="reading">ErrorOfIndicationReading.</param>
        /// <param name="testLoadValue">TestLoad.</param>
        /// <param name="zeroPointReadability">Zero Point Readability.</param>
        /// <returns>Standard uncertainty of discrete values at point.</returns>
        UncertaintyOfIndication CalculateUncertaintyOfIndication(IAccCertificate certificate, Options? option, ErrorOfIndicationReading reading, double testLoadValue,
            double zeroPointReadability);

        /// <summary>
        /// Calculates uncertainty of mass.
        /// </summary>
        /// <remarks>
        /// Mass standards with volume specification operating within the range defined at the following table should comply with the maximum permissible u<sub>border</sub> value at the table.
        /// <table>
        /// <tr>
        /// <th>the volume of the mass standard V in cm<sup>2</sup>:</th>
        /// <th>u<sub>border</sub> is the limiting value for the contribution of the air buoyancy correction in the global measurement uncertainty, due to the volume uncertainty of the weight, expressed in units of the maximum permissible error of class E<sub>2</sub>.</th>
        /// </tr>
        /// <tr>
        /// <td>V &lt;= 10 cm<sup>3</sup> and m &lt;= 1 mg</td>
        /// <td>no requirements</td>
        /// </tr>
        /// <tr>
        /// <td>10 cm<sup>3</sup> &lt; V &lt;= 110 cm<sup>3</sup> or V &lt;= 10 cm<sup>3</sup> and 1mg &lt; m &lt; 10mg<sup>*)</sup></td>
        /// <td>u<sub>border</sub> &lt;= 0.2</td>
        /// </tr>
        /// <tr>
        /// <td>110 cm<sup>3</sup> &lt; V</td>
        /// <td>u<sub>border</sub> &lt;= 0.6</td>
        /// </tr>
        /// </table>
        /// </remarks>
        /// <param name="certificate">Certificate.</param>
        /// <param name="option">Option.</param>
        /// <param name="testLoadValue">TestLoadValue.</param>
        /// <param name="usedWeightSets">Used weight sets.</param>
        /// <returns>Standard uncertainty of mass.</returns>
        UncertaintyOfMass CalculateUncertaintyOfMass(IAccCertificate certificate, Options? option, double testLoadValue, IEnumerable<WeightEquipment> usedWeightSets);

        /// <summary>
        /// Gets standard uncertainty of discrete values at point.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="option">Option.</param>
        /// <param name="point">Point.</param>
        /// <param name="zeroPointReadability">Zero Point Readability.</param>
        /// <returns>Standard uncertainty of discrete values at point.</returns>
        double GetStandardUncertaintyOfDiscreteValues(IAccCertificate certificate, Options? option, int point, double zeroPointReadability);

        /// <summary>
        /// Calculates expanded measurement uncertainty at calibration point (Uwn, and Um).
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="option">Option.</param>
        /// <param name="uncertaintyComponentsUnitOfMeasure">Unit of measure that components will be displayed on certificate</param>
        /// <returns>Calculation result.</returns>
        List<Tuple<double, double, double>> CalculateUncertaintyValues(IAccCertificate certificate, Options option, string uncertaintyComponentsUnitOfMeasure);

        /// <summary>
        /// Calculates k value, based on Uniformity degrees of freedom.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="option">Option.</param>
        /// <param name="nonExpandedUncertainty">Non-expanded uncertainty value.</param>
        /// <param name="errorDueToRepeatability">Error due to Repeatability value.</param>
        /// <returns>k value.</returns>
        double GetKFactor(IAccCertificate certificate, Options? option, double nonExpandedUncertainty, double errorDueToRepeatability);

        /// <summary>
        /// Gets Welch-Satterthwaite formula value(v_eff).
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="option">Option.</param>
        /// <param name="nonExpandedUncertainty">Non-expanded uncertainty value.</param>
        /// <param name="errorDueToRepeatability">Error due to Repeatability value.</param>
        /// <returns>Welch-Satterthwaite formula value.</returns>
        double GetWelchSatterthwaiteFormulaValue(IAccCertificate certificate, Options? option, double nonExpandedUncertainty, double errorDueToRepeatability);

        /// <summary>
        /// Calculates expanded uncertainty of test load.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="kFactor">K Factor.</param>
        /// <param name="nonExpandedUncertainty">Not expanded uncertainty.</param>
        /// <param name="load">Test load.</param>
        /// <param name="weights">Weights.</param>
        /// <returns>Uncertainty.</returns>
        Tuple<double, bool> GetExpandedUncertaintyAtCalibration(IAccCertificate certificate, double kFactor, double nonExpandedUncertainty, double load, IEnumerable<WeightEquipment> weights);

        /// <summary>
        /// Gets approximation of the error of indication (A)
        /// </summary>
        /// <param name="readingValue">Error of Indication readings</param>
        double GetApproximationOfTheErrorOfIndication(List<Tuple<double, double, double>> readingValue);

        /// <summary>
        /// Gets uncertainty of the approximated error of indication at a point
        /// </summary>
        /// <param name="readingValues">Error of Indication readings</param>
        double GetUncertaintyOfTheApproximatedErrorOfIndicationAtPoint(List<Tuple<double, double, double>> readingValues);

        /// <summary>
        /// Validation of the error of indication. Uses only calculated (not selected) values.
        /// </summary>
        /// <param name="approximation">Approximation of the error of indication.</param>
        /// <param name="readingValues">Error of Indication readings.</param>
        bool GetValidationOfTheApproximation(double approximation, List<Tuple<double, double, double>> readingValues);

        /// <summary>
        /// Calculates the global uncertainty of weighing results
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="option">Option</param>
        /// <param name="approximation">Approximation of the error of indication.</param>
        /// <param name="uncertaintyOfTheError">Uncertainty of the approximated error of indication at a point.</param>
        /// <param name="range">Range.</param>
        /// <returns>The Global Uncertainty Components and Extended uncertainty.</returns>
        Tuple<double, double> GetGlobalUncertaintyOfWeighingResults(IAccCertificate certificate, Options? option, double approximation, double uncertaintyOfTheError, Range range);

        /// <summary>
        /// Calculates the linear approximation of the global uncertainty of weighing results components
        /// </summary>
        /// <param name="certificate">Certificate</param>
        /// <param name="uWmn">Uwmn.</param>
        /// <param name="uWm">Uwm.</param>
        /// <param name="approximation">Approximation of the error of indication.</param>
        /// <param name="range">Range.</param>
        /// <returns>GW1 and GW2.</returns>
        Tuple<double, double> GetLinearApproximationOfTheGlobalUncertaintyOfWeighingResultsComponents(IAccCertificate certificate, double uWmn, double uWm, double approximation, Range range);

        /// <summary>
        /// Gets the measurement uncertainty fine value.
        /// </summary>
        /// <param name="alpha">Alpha.</param>
        /// <param name="beta">Beta.</param>
        /// <param name="load">Load.</param>
        /// <param name="rangeMinCapacity">Range min capacity.</param>
        /// <returns>The measurement uncertainty fine value.</returns>
        double GetMeasurementUncertaintyFine(double alpha, double beta, double load, double rangeMinCapacity);

        /// <summary>
        /// Gets the measurement uncertainty coarse value.
        /// </summary>
        /// <param name="alpha">Alpha.</param>
        /// <param name="beta">Beta.</param>
        /// <param name="load">Load.</param>
        /// <returns>The measurement uncertainty coarse value.</returns>
        double GetMeasurementUncertaintyCoarse(double alpha, double beta, double load);

        /// <summary>
        /// Calculates measurement ucnertainty at a certain factor.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="option">Option.</param>
        /// <param name="factor">Factor.</param>
        /// <returns>Measurement uncertainty.</returns>
        double GetMeasurementUncertaintyAtFactor(IAccCertificate certificate, Options? option, double factor);

        /// <summary>
        /// Calculates minimum sample weight.
        /// </summary>
        /// <param name="alpha">Alpha.</param>
        /// <param name="beta">Beta.</param>
        /// <param name="safetyFactor">Safety factor.</param>
        /// <param name="accuracy">Accuracy.</param>
        /// <param name="readability">Readability.</param>
        /// <returns>Minimum Sample Weight.</returns>
        (double coarse, double fine) GetMinimumSampleWeight(double alpha, double beta, double safetyFactor, double accuracy, double readability, IAccCertificate certificate);

        /// <summary>
        /// Returns calculated minimum sample weight result for plausibility check.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="option">Option.</param>
        /// <param name="readability">Readability.</param>
        /// <returns>Minimum Sample Weight for plausibility check.</returns>
        double GetMinimumSampleWeightForPlausibilityCheck(IAccCertificate certificate, Options? option, double readability);

        /// <summary>
        /// Nullable safety factor and accuracy let the caller leave either unset.
        /// </summary>
        double GetMinimumSampleWeightForPlausibilityCheck(IAccCertificate certificate, Options? option, double? safetyFactor, double? accuracy, double readability);

        /// <summary>
        /// Formats a coarse and fine minimum weight pair for display with the given format.
        /// </summary>
        NumberDisplay ToMinimumWeightDisplay((double coarse, double fine) value, string format);

        /// <summary>
        /// Rounds a calculated uncertainty with regard to the given resolution.
        /// </summary>
        NumberDisplay GetRoundedUncertainty(double calculatedU, double resolution);

        /// <summary>
        /// Rounds an error of indication to match the expanded uncertainty it is shown with.
        /// </summary>
        NumberDisplay RoundErrorOfIndicationToExpandedUncertainty(NumberDisplay errorOfIndication, NumberDisplay expandedUncertainty);
    }
}
