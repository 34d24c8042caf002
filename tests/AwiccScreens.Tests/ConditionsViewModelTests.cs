using System;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using NorreRo.AWICC.Master;
using NorreRo.AWICC.Screens.Conditions;
using NorreRo.AWICC.Screens.Conditions.ViewModel;
using NorreRo.AWICC.Screens.FinalScreen;
using NorreRo.Engine.Services;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AdvanceCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetTemperature;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Queries.GetSensitivityAdjustment;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// The conditions screen and its elements, registered by name as the module's screens installer registers them
    /// (that installer scans the WPF assembly), over the application layer's real handlers.
    /// </summary>
    public sealed class ConditionsViewModelTests : IDisposable
    {

        private readonly AwiccHost _host = new AwiccHost();

        public ConditionsViewModelTests()
        {
            var proxies = new ProxyGenerator();
            _host.Container.Register(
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

        public void Dispose() => _host.Dispose();

        [Fact]
        public async Task On_a_new_certificate_the_as_found_conditions_screen_creates_its_conditions_loads_its_elements_and_saves_the_stage_sensitivity_adjustment_once()
        {
            await _host.CreateCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
            // What the device screen stores: the on-site temperature range.
            AwiccHost.Ok(await _host.Mediator.Send(new SetTemperatureRangeCommand(new TemperatureRangeDto
            {
                TemperatureUnitOfMeasure = "°C", TemperatureCoefficient = 2m, TemperatureRangeOnSite = RangedNumeric.Create(Numeric.Create(10m))
            })));
            AwiccHost.Ok(await _host.Mediator.Send(new AdvanceCertificateCommand(true, false)));
            var screen = (ConditionsViewModel)_host.Container.Resolve<IWizardViewModel>("CONDITIONS-SCREEN");

            await screen.Initialize(CancellationToken.None);

            Assert.Equal("°C", screen.TemperatureViewModel.UnitOfMeasure.Value);
            // The stage's conditions, created as the screen opens, with the device's belt settings.
            Assert.Equal((true, "m/min"), (screen.IsCheckweigher.Value, screen.SpeedUnitOfMeasure.Value));
            Assert.Single(screen.PhotoEyeViewModel.PhotoEyesItems.Value);
            Assert.Equal("AsFound", screen.SensitivityAdjustmentViewModel.Stage);
            Assert.True(await screen.SensitivityAdjustmentViewModel.Save(CancellationToken.None));
            Assert.False((await _host.Mediator.Send(new GetSensitivityAdjustmentQuery("AsFound"))).Value.AdjustmentMade);
        }
    }
}
