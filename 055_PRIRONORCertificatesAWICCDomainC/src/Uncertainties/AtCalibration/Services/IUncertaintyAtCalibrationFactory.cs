/*
 * Declares the calculation of an uncertainty at calibration for one lane. It uses the lane's
 * conveyor, test load, certificate device, eccentricity test and repeatability tests, along with
 * whether adjustments were made. It returns either the result or a validation state.
 */
using CSharpFunctionalExtensions;

using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.ValueObjects;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Entities;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.Services
{
    public interface IUncertaintyAtCalibrationFactory
    {
        /// <summary>
        /// Repeatability is a read-only collection of tests, while eccentricity is a single test.
        /// </summary>
        Result<UncertaintyAtCalibration, IValidationState> Calculate(
           int laneNumber,
           Conveyor conveyor,
           TestLoad testLoad,
           CertificateDevice device,
           StaticEccentricityTest eccentricity,
           IReadOnlyCollection<StaticRepeatabilityTest> repeatability,
           bool adjustmentsMade);
    }
}
