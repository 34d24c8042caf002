/*
 * Declares the certificate-level uncertainty calculations. They cover standard and expanded
 * uncertainty with its k factor and Welch–Satterthwaite value, and the fitted approximation of the
 * error of indication with its check. They also cover the global uncertainty of weighing results
 * as a linear pair of components, and minimum sample weights. An Options? argument selects
 * as-found or as-left data.
 */
using System.Collections.Generic;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.Models;
using Range = PRIRONOR.Certificates.Common.Models.Range;
using System;

namespace NorreRo.Dkd.Calculations
{
    public interface IUncertaintyCalculations
    {
        double GetStandardUncertaintyOfDiscreteValues(IDkdCertificate certificate, Options? option, int point);

        double GetKFactor(IDkdCertificate certificate, Options? option, double nonExpandedUncertainty);

        double GetWelchSatterthwaiteFormulaValue(IDkdCertificate certificate, Options? option, double nonExpandedUncertainty);

        Tuple<double, bool> GetExpandedUncertaintyAtCalibration(IDkdCertificate certificate, double kFactor, double nonExpandedUncertainty, double load);

        /// <summary>
        /// Reading values travel as three-double tuples, the same shape in the approximation, its
        /// uncertainty and its validation.
        /// </summary>
        double GetApproximationOfTheErrorOfIndication(List<Tuple<double, double, double>> readingValue);

        double GetUncertaintyOfTheApproximatedErrorOfIndicationAtPoint(List<Tuple<double, double, double>> readingValues);

        bool GetValidationOfTheApproximation(double approximation, List<Tuple<double, double, double>> readingValues);

        Tuple<double, double> GetGlobalUncertaintyOfWeighingResults(IDkdCertificate certificate, Options? option, double approximation, double uncertaintyOfTheError, Range range);

        Tuple<double, double> GetLinearApproximationOfTheGlobalUncertaintyOfWeighingResultsComponents(IDkdCertificate certificate, double uWmn, double uWm, double approximation, Range range);

        double GetMeasurementUncertainty(double a, double b, double load, double rangeMinCapacity);

        List<ErrorOfIndicationReading> GetErrorOfIndicationReadings(IDkdCertificate certificate);

        double GetMeasurementUncertaintyAtFactor(IDkdCertificate certificate, Options? option, double factor);

        double GetMinimumSampleWeight(double alpha, double beta, double safetyFactor, double accuracy);

        double GetMinimumSampleWeightForPlausibilityCheck(IDkdCertificate certificate, Options? option);

        /// <summary>
        /// Overload with the safety factor and accuracy given explicitly.
        /// </summary>
        double GetMinimumSampleWeightForPlausibilityCheck(IDkdCertificate certificate, Options? option, double safetyFactor, double accuracy);
    }
}
