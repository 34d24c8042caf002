using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Events;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Rounding;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.Common.Models;
using Xunit;

namespace AwiccDomain.Tests
{
    /// <summary>
    /// The certificate as the add-initial-data command creates it from the registry's device.
    /// </summary>
    public class InitialCertificateTests
    {
        private sealed class Settings : IAwiccProjectSettings
        {
            public bool IncludeResolutionZeroLoadUncertainty => false;
            public decimal? AllowedCelsiusTemperatureDeviation => 2m;
            public decimal? AllowedFahrenheitTemperatureDeviation => 3.6m;
            public string WorkInstructionNumberCheckweighersNonAccredited => "WI-CHECK";
            public string WorkInstructionNumberCatchweighersNonAccredited => "WI-CATCH";
            public string FormNumberCheckweighersNonAccredited => "F-CHECK";
            public string FormNumberCatchweighersNonAccredited => "F-CATCH";
            public decimal? TemperatureDifferenceInKelvin => 5m;
            public string CalibrationProcedureForStaticTest => "S";
            public string CalibrationProcedureForDynamicTest => "D";
            public bool DisableFixedAndOpenRemarks => false;
            public bool AllowCertificateForAWITypeCatchweigher => true;
            public bool AllowCertificateForAWITypeCheckweigher => true;
            public decimal KdFactor => 1m;
            public string MIDWorkInstruction => "WI-MID";
        }

        private static InitialCertificate Create(bool skipAsFound)
        {
            var settings = new Settings();
            var certificate = InitialCertificate.Create(new CertificateCandidate
            {
                CertificateId = "C-1",
                CertificateCode = "AWICC",
                DeviceCandidate = new DeviceCandidate
                {
                    Id = 42, AutomaticWeighingType = "Catchweigher", MassUnitOfMeasure = "Gram",
                    SpeedUnitOfMeasure = "MetersPerMinute", LengthUnitOfMeasure = "Millimeter",
                    DisplayMode = "Normal", SkipAsFound = skipAsFound
                }
            }, null, settings).Value;
            certificate.AssignFormNumbers(settings);
            return certificate;
        }

        [Fact]
        public void A_catchweigher_gets_its_forms_and_skipping_as_found_is_announced()
        {
            var certificate = Create(skipAsFound: true);

            Assert.Equal(("WI-CATCH", "F-CATCH"), (certificate.FormNumbers.WorkInstructionNumber, certificate.FormNumbers.FormNumber));
            certificate.SetMIDWorkInstructionNumber("WI-MID", true);
            Assert.Equal("WI-MID", certificate.FormNumbers.MIDWorkInstructionNumber);

            var asFound = Create(skipAsFound: false);
            asFound.SetSkipAsFound(true);
            Assert.IsType<SkipAsFoundSelectedEvent>(Assert.Single(asFound.DomainEvents));
        }

        [Fact]
        public void The_temperature_exceeds_only_beyond_the_deviation_allowed_in_its_unit()
        {
            var certificate = Create(skipAsFound: false);
            TemperatureEssence Difference(decimal degrees, string unit) => TemperatureEssence
                .Create(new TemperatureCandidate { Degrees = degrees, UnitOfMeasure = unit }, new DecimalsPointOneRoundingRule()).Value;

            certificate.SetTemperatureRangeExceedsAvailableValue(Difference(2m, "Celsius"), new Settings());
            Assert.False(certificate.TemperatureRangeExceedsAvailableValue);
            certificate.SetTemperatureRangeExceedsAvailableValue(Difference(-2.5m, "Celsius"), new Settings());
            Assert.True(certificate.TemperatureRangeExceedsAvailableValue);
            certificate.SetTemperatureRangeExceedsAvailableValue(Difference(2.5m, "Fahrenheit"), new Settings());
            Assert.False(certificate.TemperatureRangeExceedsAvailableValue);
        }
    
        [Fact]
        public void A_new_certificate_starts_initial_and_advances_as_found_as_left_final_and_no_further()
        {
            var certificate = Create(skipAsFound: false);
            Assert.Equal(CertificateStage.Initial, certificate.Stages.Current);

            Assert.True(certificate.Advance(CertificateStageTransition.Forward).IsSuccess);
            Assert.Equal(CertificateStage.AsFound, certificate.Stages.Current);
            Assert.True(certificate.Advance(CertificateStageTransition.Forward).IsSuccess);
            Assert.True(certificate.Advance(CertificateStageTransition.Forward).IsSuccess);

            Assert.Equal(CertificateStage.Final, certificate.Stages.Current);
            Assert.True(certificate.PeekAdvance(CertificateStageTransition.Forward).HasNoValue);
            Assert.True(certificate.Advance(CertificateStageTransition.Forward).IsFailure);
        }

        [Fact]
        public void Skipping_as_found_advances_from_initial_straight_to_as_left_and_back()
        {
            var certificate = Create(skipAsFound: false);
            certificate.SetSkipAsFound(true);

            Assert.Equal(CertificateStage.AsLeft, certificate.PeekAdvance(CertificateStageTransition.Forward).Value);
            Assert.True(certificate.Advance(CertificateStageTransition.Forward).IsSuccess);
            Assert.Equal(CertificateStage.AsLeft, certificate.Stages.Current);
            Assert.True(certificate.Advance(CertificateStageTransition.Back).IsSuccess);
            Assert.Equal(CertificateStage.Initial, certificate.Stages.Current);
        }
}
}
