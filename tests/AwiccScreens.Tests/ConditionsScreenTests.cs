using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using CSharpFunctionalExtensions;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using MediatR;
using NorreRo.AWICC.Master;
using NorreRo.AWICC.Screens.Conditions;
using NorreRo.AWICC.Screens.Conditions.ViewModel;
using NorreRo.AWICC.Screens.FinalScreen;
using NorreRo.Common.Application;
using NorreRo.Common.Domain.Common.ValidationErrors.Errors;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AdvanceCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ResumeCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetConfiguredSpeed;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetTemperature;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SuspendCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Queries.GetCertificateStage;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Commands.SetConditions;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.InitializeCorrectionFactors;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.RemoveUnusedCorrectionFactors;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.UpdateGlobalCorrectionFactorAsFound;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.UpdateGlobalCorrectionFactorAsLeft;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.UpdateVerificationCode;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Queries.GetCorrectionFactor;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Domain.Context.AmbientTemperatures.Contracts;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// The CONDITIONS-SCREEN step, registered by name as the module's screens installer registers it, and the CORRECTION-FACTOR
    /// step's requests, driven as a user drives them for a new device of the registry, and read back after a resume in a new process.
    /// </summary>
    public sealed class ConditionsScreenTests : IDisposable
    {

        private readonly AwiccHost _first = new AwiccHost();
        private AwiccHost _host;

        public ConditionsScreenTests() => _host = _first;

        public void Dispose()
        {
            if (_host != _first)
                _host.Dispose();
            _first.Dispose();
        }

        private static void RegisterScreens(AwiccHost host)
        {
            var proxies = new ProxyGenerator();
            host.Container.Register(
                Component.For<IWizardViewModel>().ImplementedBy<ConditionsViewModel>().LifestyleTransient().Named("CONDITIONS-SCREEN"),
                Component.For<IScreenElement>().ImplementedBy<TemperatureViewModel>().Named("CONDITIONS-TEMPERATURE").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<SensitivityAdjustingViewModel>().Named("CONDITIONS-SENSITIVITY-ADJUSTING").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<PhotoEyeViewModel>().Named("CONDITIONS-PHOTOEYE").LifestyleTransient(),
                Component.For<IScreenElement>().ImplementedBy<PhotoEyeItemViewModel>().Named("CONDITIONS-PHOTOEYE-ITEM").LifestyleTransient(),
                Component.For<ConditionsTranslations>(), Component.For<FinalScreenDecisionTranslations>(), Component.For<TemperatureValidationTranslations>(),
                Component.For<MasterTranslations>(), Component.For<SensitivityAdjustmentTranslations>(), Component.For<SensitivityAdjustmentValidationTranslations>(),
                Component.For<PhotoEyeTranslations>(),
                Component.For<IHeaderModel>().Instance(proxies.CreateInterfaceProxyWithoutTarget<IHeaderModel>(new Unused())),
                Component.For<IDialogService>().Instance(proxies.CreateInterfaceProxyWithoutTarget<IDialogService>(new Unused())));
        }

        /// <summary> Device 42 of one conveyor of the given ranges (manufacturer and asset number empty), new certificate at As Found. </summary>
        private async Task NewCertificateAtAsFound(params AutomaticWeighing.Range[] ranges)
        {
            _first.RegistryDevice(ranges);
            await _host.CreateCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
            AwiccHost.Ok(await _host.Mediator.Send(new SetTemperatureRangeCommand(new TemperatureRangeDto
            {
                TemperatureUnitOfMeasure = "°C", TemperatureCoefficient = 2m, TemperatureRangeOnSite = RangedNumeric.Create(Numeric.Create(10m))
            })));
            AwiccHost.Ok(await _host.Mediator.Send(new AdvanceCertificateCommand(true, false)));
            RegisterScreens(_host);
        }

        private async Task<T> Open<T>(string name) where T : IWizardViewModel
        {
            var screen = (T)_host.Container.Resolve<IWizardViewModel>(name);
            await screen.Initialize(CancellationToken.None);
            return screen;
        }

        /// <summary> Suspends the certificate and resumes it in a new process (a new container over the same folder). </summary>
        private async Task SuspendAndResume()
        {
            AwiccHost.Ok(await _host.Mediator.Send(new SuspendCertificateCommand()));
            var queued = Assert.Single(_host.Container.Resolve<IArmService>().GetServiceDocumentsByType("AWICC", null, "SN-42", DateTime.Today));
            _host = new AwiccHost(_first.Root);
            AwiccHost.Ok(await _host.Mediator.Send(new ResumeCertificateCommand(queued.DocumentId, queued.FilePath, "AWICC")));
            RegisterScreens(_host);
        }

        [Fact]
        public async Task The_as_found_conditions_are_entered_accepted_and_read_back_after_a_resume()
        {
            await NewCertificateAtAsFound(new AutomaticWeighing.Range { Number = 1, Capacity = 1500m, DValue = 0.5m }, new AutomaticWeighing.Range { Number = 2, Capacity = 3000m, DValue = 1m });
            var screen = await Open<ConditionsViewModel>("CONDITIONS-SCREEN");

            screen.TemperatureViewModel.Degrees.Value = 23.4m;
            screen.TemperatureViewModel.UnitOfMeasure.Value = "°F";
            Assert.Equal(74.1m, screen.TemperatureViewModel.Degrees.Value);
            screen.SensitivityAdjustmentViewModel.AdjustmentMade.Value = true;
            screen.SensitivityAdjustmentViewModel.External.Value = true;
            screen.SensitivityAdjustmentViewModel.WeightNote.Value = "Set W-7";
            var eye = Assert.Single(screen.PhotoEyeViewModel.PhotoEyesItems.Value);
            eye.HasEntryPhotoEye.Value = true;
            eye.EntryEyeMeasurement.Value = 120m;
            screen.InboundBeltSpeed.Value = 32.5m;

            Assert.True(screen.IsValid, string.Join("; ", screen.Notifications.Select(n => n.ToString())));
            Assert.True(await screen.Save(CancellationToken.None));
            // The wizard moves on and releases the screen; the certificate is suspended later.
            screen.Dispose();

            await SuspendAndResume();
            var reopened = await Open<ConditionsViewModel>("CONDITIONS-SCREEN");
            var stored = (await _host.Container.Resolve<IAmbientTemperatureRepository>().GetTemperatureAsync(CancellationToken.None)).Value.Temperatures.Single();
            Assert.Equal((74.1m, "°F"), (stored.Degrees, stored.UnitOfMeasure.DisplayName));
            Assert.Equal((true, true, "Set W-7"), (reopened.SensitivityAdjustmentViewModel.AdjustmentMade.Value, reopened.SensitivityAdjustmentViewModel.External.Value, reopened.SensitivityAdjustmentViewModel.WeightNote.Value));
            var reopenedEye = Assert.Single(reopened.PhotoEyeViewModel.PhotoEyesItems.Value);
            Assert.Equal((true, 120m), (reopenedEye.HasEntryPhotoEye.Value, reopenedEye.EntryEyeMeasurement.Value));
            Assert.Equal(32.5m, reopened.InboundBeltSpeed.Value);
        }

        /// <summary>
        /// The correction factor screen's requests (its view model's commands need WPF's command manager): opened, it
        /// creates the correction factors of the stage and loads the selected lane's, which it validates with its state.
        /// </summary>
        private async Task<CorrectionFactorDto> OpenCorrectionFactor()
        {
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeCorrectionFactorsCommand()));
            var stage = (await _host.Mediator.Send(new GetCertificateStageQuery())).Value;
            var loaded = await _host.Mediator.Send(new GetCorrectionFactorQuery(1, 1, stage));
            AwiccHost.Ok(loaded);
            return loaded.Value;
        }

        private Task<Result<Unit, IValidationState>> Validate(CorrectionFactorDto dto) =>
            _host.Container.Resolve<IValidatableStateManager<CorrectionFactorDto>>().ValidateWithObjectStateEvaluation(dto, CancellationToken.None);

        [Fact]
        public async Task The_as_found_global_correction_factor_is_entered_accepted_and_read_back_after_a_resume()
        {
            await NewCertificateAtAsFound(new AutomaticWeighing.Range { Number = 1, Capacity = 2000m, DValue = 0.5m });
            var screen = await OpenCorrectionFactor();
            Assert.Equal(("Global", 1m), (screen.CorrectionFactorType, screen.GlobalCorrectionFactorAsFound.Value.RoundedValue));
            AwiccHost.Ok(await Validate(screen));

            AwiccHost.Ok(await _host.Mediator.Send(new UpdateGlobalCorrectionFactorAsFoundCommand(1, 1, 0.9985m)));
            AwiccHost.Ok(await _host.Mediator.Send(new UpdateCorrectionFactorVerificationCodeCommand(1, 1, 123)));
            screen.GlobalCorrectionFactorAsFound = Numeric.Create(0.9985m);
            screen.VerificationCode = 123;
            AwiccHost.Ok(await Validate(screen));
            AwiccHost.Ok(await _host.Mediator.Send(new RemoveUnusedCorrectionFactorsCommand()));

            await SuspendAndResume();
            var reopened = await OpenCorrectionFactor();
            Assert.Equal((0.9985m, 123), (reopened.GlobalCorrectionFactorAsFound.Value.RoundedValue, reopened.VerificationCode));
            AwiccHost.Ok(await Validate(reopened));
        }

        /// <summary> The temperature validator the screen runs after each entry refuses a unit the module does not offer. </summary>
        [Fact]
        public async Task A_temperature_in_a_unit_the_module_does_not_offer_is_refused()
        {
            await NewCertificateAtAsFound(new AutomaticWeighing.Range { Number = 1, Capacity = 600m, DValue = 0.1m, E = 0.1m });
            // Opening the screen sets the temperature the rounding is taken from.
            await Open<ConditionsViewModel>("CONDITIONS-SCREEN");
            var validator = _host.Container.Resolve<IDataValidator<TemperatureDto>>();

            AwiccHost.Ok(await validator.ValidateAsync(new TemperatureDto { Degrees = 71.6m, UnitOfMeasure = "°F" }, CancellationToken.None));
            var kelvin = await validator.ValidateAsync(new TemperatureDto { Degrees = 295m, UnitOfMeasure = "K" }, CancellationToken.None);
            Assert.Equal(GeneralErrors.ValueNotSupportedErrorCode, Assert.Single(kelvin.Error.ToErrors()).ErrorCode);
        }

        /// <summary> A belt speed of zero or below (and one of two decimals) is refused by the conditions' rule, not thrown out of it. </summary>
        [Fact]
        public async Task A_belt_speed_not_above_zero_is_refused()
        {
            await NewCertificateAtAsFound(new AutomaticWeighing.Range { Number = 1, Capacity = 600m, DValue = 0.1m, E = 0.1m });

            var refused = await _host.Mediator.Send(new SetConditionsCommand(new ConditionsDto { InboundBeltSpeed = -2.25m }));

            Assert.Equal(2, refused.Error.ToErrors().Count(e => e.PropertyName == "InboundBeltSpeed"));
        }

        /// <summary>
        /// The global correction factors out of 0.8 to 1.2, the as-left one left empty at As Left, and a verification code
        /// below zero are refused as the screen enters them, not thrown out of their rules.
        /// </summary>
        [Fact]
        public async Task Global_correction_factors_out_of_range_or_missing_and_a_negative_verification_code_are_refused()
        {
            await NewCertificateAtAsFound(new AutomaticWeighing.Range { Number = 1, Capacity = 1500m, DValue = 0.5m }, new AutomaticWeighing.Range { Number = 2, Capacity = 3000m, DValue = 1m });
            await OpenCorrectionFactor();

            Assert.True((await _host.Mediator.Send(new UpdateGlobalCorrectionFactorAsFoundCommand(1, 1, 0.75m))).IsFailure);
            Assert.True((await _host.Mediator.Send(new UpdateCorrectionFactorVerificationCodeCommand(1, 1, -1))).IsFailure);
            AwiccHost.Ok(await _host.Mediator.Send(new AdvanceCertificateCommand(true, false)));
            var asLeft = await OpenCorrectionFactor();
            Assert.Null(asLeft.GlobalCorrectionFactorAsLeft);
            Assert.Contains((await Validate(asLeft)).Error.ToErrors(), e => e.PropertyName == "GlobalCorrectionFactorAsLeft");
            Assert.True((await _host.Mediator.Send(new UpdateGlobalCorrectionFactorAsLeftCommand(1, 1, 1.25m))).IsFailure);
        }

        /// <summary> With the device's speed not in speed units, the screen offers the module's non-measurable speed units to choose from. </summary>
        [Fact]
        public async Task With_speeds_not_in_speed_units_the_screen_offers_the_non_measurable_units()
        {
            await NewCertificateAtAsFound(new AutomaticWeighing.Range { Number = 1, Capacity = 2000m, DValue = 0.5m });
            AwiccHost.Ok(await _host.Mediator.Send(new SetConfigureSpeedCommand(true)));

            var screen = await Open<ConditionsViewModel>("CONDITIONS-SCREEN");

            Assert.Equal(new[] { "Items per minute", "Items per hour" }, screen.NonMeasurableUnits);
        }
    }
}
