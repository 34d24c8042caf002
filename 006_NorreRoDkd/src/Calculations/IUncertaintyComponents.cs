/*
 * Declares the single uncertainty components that UncertaintyComponents computes from a
 * certificate, with Options? choosing as-found or as-left readings. It also declares the per-point
 * terms for a weighted fit of the error of indication.
 */
using System;

using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.Models;


namespace NorreRo.Dkd.Calculations
{
    public interface IUncertaintyComponents
    {
        /// <summary>
        /// In the implementation, ignoreHrv is passed to the device lookup and also skips the
        /// changeover-mode halving of readability.
        /// </summary>
        double GetRoundingErrorOfIndicationAtLoad(IDkdCertificate certificate, double load, bool ignoreHrv = false);

        double GetRoundingErrorOfNoLoadIndication(IDkdCertificate certificate, bool ignoreHrv = false);

        /// <summary>
        /// Overload from plain numbers; the certificate overload reads the first EURAMET
        /// eccentricity test and returns a value relative to its load.
        /// </summary>
        double GetErrorDueToOffCenterPosition(double eoiTestLoad, double maxEccentricityDeviation, double eccentricityTestLoad);

        double GetErrorDueToRepeatability(IDkdCertificate certificate, Options? option);

        double GetUncertaintyDueToReferenceMass(IDkdCertificate certificate, double mpe);

        double GetCorrectionForAirBuoyancy(IDkdCertificate certificate, double mpe, double load, bool adjustmentsMade);

        double GetCorrectionForDriftOfWeightsSinceLastCalibration(IDkdCertificate certificate, double mpe);

        double GetCorrectionForConvection(IDkdCertificate certificate, double load);

        double GetErrorDueToOffCenterPosition(IDkdCertificate certificate, Options? option);

        double GetUncertaintyDueToTareBalancingOperation(IDkdCertificate certificate, Options? option);

        double GetUncertaintyDueToChangeInAmbientTemperature(IDkdCertificate certificate, Options? option);

        /// <summary>
        /// Returns the two per-point sums for the fit: weighted squared indication and weighted
        /// indication times error.
        /// </summary>
        Tuple<double, double> GetApproximationOfTheErrorOfIndicationAtPoint(double reading, double testLoad, double standardUncertainty);

        double GetChiSquaredPart(double reading, double testLoad, double standardUncertainty, double approximationOfTheError);
    }
}
