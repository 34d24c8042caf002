using System.Threading;
using System.Threading.Tasks;
using Castle.MicroKernel.Registration;
using NorreRo.CommonUi.Installers;
using NorreRo.CommonUi.ScreenElements.WeighingDeviceDisplayMode;
using NorreRo.CommonUi.ScreenElements.WeighingDeviceDisplayMode.ViewModel;
using NorreRo.CommonUi.ScreenElements.WeighingDeviceTestConditions;
using NorreRo.CommonUi.ScreenElements.WeighingDeviceTestConditions.ViewModel;
using NorreRo.Engine.Application.Commands;
using NorreRo.Engine.Workflow.Screen;
using PRIRONOR.Certificates.DDD.Core.Windsor;
using PRIRONOR.Certificates.Shared.Domain.Device;
using Xunit;

namespace Ep.Tests
{
    /// <summary>
    /// The display mode and test conditions elements of EP's device screen, as EP's screens installer installs them over
    /// the module's services (with the validation step EpModuleInstaller joins), on a new certificate: each loads, checks
    /// what is typed by the rule setting it applies, and saves.
    /// </summary>
    public sealed class ScreenValidatorTests : System.IDisposable
    {
        private readonly EpFixture _fixture = new EpFixture();

        public void Dispose() => _fixture.Dispose();

        private async Task<T> Element<T>(string name) where T : IScreenElement
        {
            var container = _fixture.Container;
            container.Install(new PRIRONOR.Translations.Windsor.TranslationsInstaller());
            container.InstallValidationBehavior().InstallWeighingDeviceDisplayModeElement().InstallWeighingDeviceTestConditionsElement()
                .Register(Component.For<WeighingDeviceDisplayModeTranslations>(), Component.For<WeighingDeviceTestConditionsTranslations>());
            Assert.True((await container.Resolve<MediatR.IMediator>().Send(new CreateCertificateCommand
            {
                CreateCertificateData = new CreateCertificateCandidate { CertificateId = "TECH-001-121326-EP", CertificateCode = "EP", ServiceProvider = "SP", ServiceOrder = "SO-1", ArmDevice = CertificateJobTests.Balance() }
            })).IsSuccess);
            var element = (T)container.Resolve<IScreenElement>(name);
            await element.Initialize(CancellationToken.None);
            return element;
        }

        [Fact]
        public async Task The_display_mode_takes_a_high_resolution_value_and_refuses_high_resolution_without_one()
        {
            var element = await Element<WeighingDeviceDisplayModeViewModel>("WEIGHING-DEVICE-DISPLAY-MODE");
            element.DisplayMode.SetValue(DeviceDisplayMode.HighResolution);
            element.HighResolutionValue.SetValue(0.01m);
            Assert.True(await element.ValidateDataAsync(CancellationToken.None));
            Assert.True(await element.Save(CancellationToken.None));

            element.HighResolutionValue.SetValue((decimal?)null);
            Assert.False(await element.ValidateDataAsync(CancellationToken.None));
            Assert.Equal("High resolution value cannot be null when display mode is high resolution", element.HighResolutionValue.Error);
        }

        [Fact]
        public async Task The_test_conditions_refuse_an_adjustment_without_its_weight_type_and_take_one_with_it()
        {
            var element = await Element<WeighingDeviceTestConditionsViewModel>("WEIGHING-DEVICE-TEST-CONDITIONS");
            element.ASensAdjPrioToAsFound.SetValue(true);
            element.WeightType.SetValue(AdjustmentWeightType.NoAdjustment);
            Assert.False(await element.ValidateDataAsync(CancellationToken.None));
            Assert.True(element.WeightType.HasErrors);

            element.WeightType.SetValue(AdjustmentWeightType.External);
            Assert.True(await element.ValidateDataAsync(CancellationToken.None));
            Assert.True(await element.Save(CancellationToken.None));
        }
    }
}
