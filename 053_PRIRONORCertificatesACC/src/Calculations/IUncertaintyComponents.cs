using System;
using System.Collections.Generic;
using PRIRONOR.Certificates.ACC.Models;
using PRIRONOR.Certificates.Common.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;

namespace PRIRONOR.Certificates.ACC.Calculations
{
    /// <summary>
    /// Single uncertainty contributions used to build the combined measurement uncertainty.
    /// </summary>
    public interface IUncertaintyComponents
    {
        /// <summary>
        /// Calculates rounding error component of indication for particular load.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="load">Load.</param>
        /// <returns>Value.</returns>
        double GetRoundingErrorOfIndicationAtLoadInUse(IAccCertificate certificate, double load);

        /// <summary>
        /// Calculates rounding error component of indication for particular load.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="load">Load.</param>
        /// <param name="readability">Readability.</param>
        /// <returns>Value.</returns>
        double GetRoundingErrorOfIndicationAtLoadAtCalibration(IAccCertificate certificate, double load, double readability);

        /// <summary>
        /// Calculates the value of uncertainty, due to rounding error of no load indication for current readings only case.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <returns>Value.</returns>
        double GetRoundingErrorOfNoLoadIndicationInUse(IAccCertificate certificate);

        /// <summary>
        /// Calculates the value of uncertainty, due to rounding error of no load indication for neither current or more readings case.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="zeroPointReadability">Zero Point Readability.</param>
        /// <returns>Value.</returns>
        double GetRoundingErrorOfNoLoadIndicationAtCalibration(IAccCertificate certificate, double zeroPointReadability);

        /// <summary>
        /// Calculates error due to off-center position.
        /// </summary>
        /// <param name="eoiTestLoad">EOI's test load.</param>
        /// <param name="maxEccentricityDeviation">Max eccentricity load's deviation.</param>
        /// <param name="eccentricityTestLoad">Eccentricity test load.</param>
        /// <returns>Error due to off-center position.</returns>
        /// <exception cref="ArgumentException">If eccentriccityTestLoad is 0.</exception>
        double GetErrorDueToOffCenterPosition(double eoiTestLoad, double maxEccentricityDeviation, double eccentricityTestLoad);

        /// <summary>
        /// Calculates standard deviation value due to repeatability.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="option">Option.</param>
        /// <param name="eoiTestPoint">EOI test point value for GetEccentricityTestLoad method call.</param>
        /// <returns>Due to repeatability.</returns>
        double? GetErrorDueToRepeatability(IAccCertificate certificate, Options? option, double eoiTestPoint);

        /// <summary>
        /// Same as the test-point overload, but works from a range; null means no result.
        /// </summary>
        double? GetErrorDueToRepeatability(IAccCertificate certificate, Options? option, Range range);

        /// <summary>
        /// Calculates uncertainty due to reference mass correction.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="mpe">Maximum permissible error.</param>
        /// <returns>Value.</returns>
        double GetUncertaintyDueToReferenceMass(IAccCertificate certificate, double mpe);

        /// <summary>
        /// Calculates correction for air buoyancy (Deviation from nominal mass value) with k = 1.
        /// </summary>
        /// <param name="certificate">Certificate entity.</param>
        /// <param name="mpe">Maximum Permissible Error.</param>
        /// <param name="load">Load.</param>
        /// <param name="adjustmentsMade">Indicates whether adjustments were made before conducting Eoi.</param>
        /// <param name="usedWeightSets">Weights.</param>
        /// <param name="useOimlLeastAccurateWeight">Use OIML least accurate weight if value is true, otherwise maximum uncertainty.</param>
        /// <returns>Value.</returns>
        double GetCorrectionForAirBuoyancy(IAccCertificate certificate, double mpe, double load, bool adjustmentsMade,
            IEnumerable<WeightEquipment> usedWeightSets, bool useOimlLeastAccurateWeight);

        /// <summary>
        /// Calculates correction for drift of weights since last calibration.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="usedWeightSets">Used weight sets.</param>
        /// <param name="useOimlLeastAccurateWeight">Use OIML least accurate weight if value is true, otherwise maximum uncertainty.</param>
        /// <returns>Value.</returns>
        double GetCorrectionForDriftOfWeightsSinceLastCalibration(IAccCertificate certificate, IEnumerable<WeightEquipment> usedWeightSets,
            bool useOimlLeastAccurateWeight);

        /// <summary>
        /// Calculates correction for convection.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="load">Load.</param>
        /// <param name="usedWeightSets">Used weight sets.</param>
        /// <param name="useOimlLeastAccurateWeight">Use OIML least accurate weight if value is true, otherwise maximum uncertainty.</param>
        /// <returns>Value.</returns>
        double GetCorrectionForConvection(IAccCertificate certificate, double load, IEnumerable<WeightEquipment> usedWeightSets,
            bool useOimlLeastAccurateWeight);

        /// <summary>
        /// Gets error due to off-center position.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="option">Option.</param>
        /// <returns>Value.</returns>
        double GetErrorDueToOffCenterPosition(IAccCertificate certificate, Options? option);

        /// <summary>
        /// Calculates uncertainty due to uncertainty and resolution contributions of tare balancing operation.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="option">Option.</param>
        /// <returns>Value.</returns>
        double GetUncertaintyDueToTareBalancingOperation(IAccCertificate certificate, Options? option);

        /// <summary>
        /// Calculates uncertainty due to change in ambient temperature.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="option">Option.</param>
        /// <returns>Value.</returns>
        double GetUncertaintyDueToChangeInAmbientTemperature(IAccCertificate certificate, Options? option);

        /// <summary>
        /// Calculates uncertainty due to variation in air buoyancy.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <returns>Value.</returns>
        double GetUncertaintyDueToBouyancy(IAccCertificate certificate);

        /// <summary>
        /// Calculates uncertainty due to creep and hysteresis.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        /// <param name="option">Option.</param>
        /// <returns>Value.</returns>
        double GetUncertaintyDueToCreepAndHysteresis(IAccCertificate certificate, Options? option);

        /// <summary>
        /// Gets approximetion of the error of indication at a point (Ai)
        /// </summary>
        /// <param name="reading">Reading value.</param>
        /// <param name="testLoad">Test Load.</param>
        /// <param name="standardUncertainty">Standard Uncertainty.</param>
        Tuple<double, double> GetApproximationOfTheErrorOfIndicationAtPoint(double reading, double testLoad, double standardUncertainty);

        /// <summary>
        /// Gets chi-squared part value.
        /// </summary>
        /// <param name="reading">Error of indication.</param>
        /// <param name="testLoad">Test load.</param>
        /// <param name="standardUncertainty">Standard uncertainty.</param>
        /// <param name="approximationOfTheError">Calculated approximation of the error of indication</param>
        double GetChiSquaredPart(double reading, double testLoad, double standardUncertainty, double approximationOfTheError);

        /// <summary>
        /// Gets error of indication readings for Uncertainty calculation in use
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        IList<ErrorOfIndicationReading> GetErrorOfIndicationReadingsForUncertaintyInUse(IAccCertificate certificate);

        /// <summary>
        /// Gets error of indication readings.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        IList<ErrorOfIndicationReading> GetErrorOfIndicationReadingsForEoiGraph(IAccCertificate certificate);

        /// <summary>
        /// Gets error of indication readings for calibration.
        /// </summary>
        /// <param name="certificate">Certificate.</param>
        IList<ErrorOfIndicationReading> GetErrorOfIndicationReadingsForUncertaintyAtCalibration(IAccCertificate certificate);

        /// <summary>
        /// One repeatability standard deviation per range, each with its display form and a number.
        /// </summary>
        IEnumerable<Tuple<NumberDisplay, AccRange, double>> GetRepeatabilityStandardDeviations(IAccCertificate certificate, Options? option);

        /// <summary>
        /// Alternate repeatability standard deviation; null when it cannot be given.
        /// </summary>
        double? RepeatabilityAlternateStdDeviations(IAccCertificate certificate, Options? option);
    }
}
