/*
 * Builds the at-calibration uncertainty for one test load. It holds the services the calculation
 * needs and passes them, together with the per-call data, to UncertaintyAtCalibration.Calculate.
 * The services are set once in the constructor and only read afterwards, so one factory can serve
 * any number of calculations. Because the factory holds the services, callers supply only the
 * lane, conveyor, test load, device, test results and adjustment flag.
 */
using CSharpFunctionalExtensions;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Entities;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Services;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticEccentricityDefinition.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Services.Devices;
using PRIRONOR.Certificates.Common.Models;
using CertificateDevice = PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Entities.CertificateDevice;
using PRIRONOR.Certificates.Common.Processes;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using System;
using System.Collections.Generic;

namespace PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.AtCalibration.Services
{
    internal class UncertaintyAtCalibrationFactory : IUncertaintyAtCalibrationFactory
    {
        /// <summary>
        /// Passed to the two rounding-error components, u1 and u2.
        /// </summary>
        private readonly IAwiccHighResolutionService _highResolutionService;
        private readonly IAwiccProjectSettings _awiccProjectSettings;
        /// <summary>
        /// The apparent-mass process, convection correction and weight conversion services are
        /// passed only to the convection component, u8.
        /// </summary>
        private readonly IChangeInApparentMassProcess _changeInApparentMass;
        private readonly IConvectionCorrection _convectionCorrection;
        private readonly IWeightConversionService _weightConversion;
        private readonly IDegreeOfFreedomKFactorProcess _kFactorProcess;

        /// <summary>
        /// Passed only to the air buoyancy component, u6.
        /// </summary>
        private readonly IAirBouyancyConfig _airBouyancyConfig;

        /// <summary>
        /// Each of the seven services is checked at construction, so a missing dependency throws
        /// ArgumentNullException here rather than partway through a later calculation.
        /// </summary>
        public UncertaintyAtCalibrationFactory(
            IAwiccHighResolutionService highResolutionService,
            IAwiccProjectSettings awiccProjectSettings,
            IChangeInApparentMassProcess changeInApparentMass,
            IConvectionCorrection convectionCorrection,
            IWeightConversionService weightConversion,
            IDegreeOfFreedomKFactorProcess kFactorProcess,
            IAirBouyancyConfig airBouyancyConfig)
        {
            _highResolutionService = highResolutionService ?? throw new ArgumentNullException(nameof(highResolutionService));
            _awiccProjectSettings = awiccProjectSettings ?? throw new ArgumentNullException(nameof(awiccProjectSettings));
            _changeInApparentMass = changeInApparentMass ?? throw new ArgumentNullException(nameof(changeInApparentMass));
            _convectionCorrection = convectionCorrection ?? throw new ArgumentNullException(nameof(convectionCorrection));
            _weightConversion = weightConversion ?? throw new ArgumentNullException(nameof(weightConversion));
            _kFactorProcess = kFactorProcess ?? throw new ArgumentNullException(nameof(kFactorProcess));
            _airBouyancyConfig = airBouyancyConfig ?? throw new ArgumentNullException(nameof(airBouyancyConfig));
        }

        /// <summary>
        /// Adds no logic of its own: the result comes straight from
        /// UncertaintyAtCalibration.Calculate. The repeatability collection needs a test for the
        /// conveyor range that holds the test load, because the k-value step reads that test's
        /// indication count.
        /// </summary>
        public Result<UncertaintyAtCalibration, IValidationState> Calculate(
            int laneNumber,
            Conveyor conveyor,
            TestLoad testLoad,
            CertificateDevice device,
            StaticEccentricityTest eccentricity,
            IReadOnlyCollection<StaticRepeatabilityTest> repeatability,
            bool adjustmentsMade) =>
            UncertaintyAtCalibration.Calculate(
                laneNumber,
                conveyor,
                testLoad,
                device,
                eccentricity,
                repeatability,
                _highResolutionService,
                adjustmentsMade,
                _awiccProjectSettings,
                _changeInApparentMass,
                _convectionCorrection,
                _weightConversion,
                _kFactorProcess,
                _airBouyancyConfig);
    }
}
