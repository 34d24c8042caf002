using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.MicroKernel.Registration;
using MediatR;
using NorreRo.Engine.ViewModels.Wizard;
using NorreRo.EP.Screens.MethodSelection;
using NorreRo.EP.Screens.MethodSelection.ViewModel;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace Ep.Tests
{
    /// <summary>
    /// EP's certificate screens outside the tests (the method selection) as the module's screens installer registers
    /// them, on a new balance and on its next certificate.
    /// </summary>
    public class EpFlowScreenTests
    {
        /// <summary> The method selection of a stage as the module's screens installer registers it (the installer's
        /// dialogs need WPF) and the workflow shows it: its stage set, then initialized. </summary>
        private static async Task<MethodSelectionViewModel> Methods(EpWalkTests run, CertificateStage stage)
        {
            var container = run._fixture.Container;
            if (!container.Kernel.HasComponent("METHOD-SELECTION"))
                container.Register(Component.For<MethodSelectionTranslations>(),
                    Component.For<IStagedWizardViewModel>().ImplementedBy<MethodSelectionViewModel>().Named("METHOD-SELECTION").LifestyleTransient(),
                    Component.For<ITestMethodViewModelFactory>().ImplementedBy<TestMethodViewModelFactory>().LifestyleTransient());
            var screen = (MethodSelectionViewModel)container.Resolve<IStagedWizardViewModel>("METHOD-SELECTION");
            screen.SetStage(stage);
            await screen.Initialize(CancellationToken.None);
            return screen;
        }

        /// <summary>
        /// The device's next certificate offers the repeatability and eccentricity setups the first stored, each chosen:
        /// its method selection shows no warning that a test has no source chosen (it did, from the check taken while the
        /// defaults were being chosen); un-choosing the eccentricity setup shows it.
        /// </summary>
        [Fact]
        public async Task The_next_certificate_s_method_selection_warns_of_no_source_only_when_none_is_chosen()
        {
            var data = new DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName);
            using (var first = EpResumeWalkTests.Run(data, "TECH-081-121326-PHARMA"))
            {
                var mediator = first._fixture.Container.Resolve<IMediator>();
                await EccentricityScreenTests.Started(mediator, "TECH-081-121326-PHARMA");
                await mediator.Publish(new CertificateFinishedEvent());
            }

            using var next = EpResumeWalkTests.Run(data, "TECH-082-121326-PHARMA");
            await EpResumeWalkTests.NewCertificate(next._fixture.Container.Resolve<IMediator>(), "TECH-082-121326-PHARMA");
            using var screen = await Methods(next, CertificateStage.AsFound);
            var noSource = new MethodSelectionTranslations().NoTestSourceFound;

            Assert.Equal(new[] { (TestType.Repeatability, true), (TestType.Eccentricity, true) }, screen.TestSetups.Select(t => (t.TestType, t.Selected.Value)));
            Assert.DoesNotContain(screen.Notifications, n => n.Message.Value == noSource);
            screen.TestSetups.Single(t => t.TestType == TestType.Eccentricity).Selected.Value = false;
            Assert.Contains(screen.Notifications, n => n.Message.Value == noSource);
        }
    }
}
