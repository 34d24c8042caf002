using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Castle.DynamicProxy;
using Castle.MicroKernel.Registration;
using MediatR;
using NorreRo.CommonUi.Installers;
using NorreRo.CommonUi.ScreenElements.General;
using NorreRo.CommonUi.Screens.TestLoadLookup;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow.Screen;
using NorreRo.EP.Screens.Eccentricity;
using NorreRo.EP.Screens.Eccentricity.ViewModel;
using PRIRONOR.Certificates.EP.Application.Eccentricity.Commands;
using PRIRONOR.Certificates.EP.Application.Eccentricity.Queries;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.EP.Application.TestMethods.Commands;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace Ep.Tests
{
    /// <summary>
    /// The eccentricity screen's setup element as a new user meets it.
    /// </summary>
    public class ModuleSweepTests
    {
        /// <summary>
        /// A new 6 kg balance's eccentricity setup: the technician picks Other as the platform shape, which the test
        /// does not take; the field shows the screen's own rule (`PlatformShapeRequired`) and the program goes on (the
        /// refusal reached the dispatcher, which closes the program); a round platform picked next is taken.
        /// </summary>
        [Fact]
        public async Task A_platform_shape_the_test_does_not_take_is_refused_on_the_field_and_a_round_one_is_taken()
        {
            var data = new DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName);
            using var run = EpResumeWalkTests.Run(data, "TECH-041-121326-PHARMA");
            var container = run._fixture.Container;
            var repeatability = TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value;
            var mediator = container.Resolve<IMediator>();
            await EpResumeWalkTests.NewCertificate(mediator, "TECH-041-121326-PHARMA");
            await mediator.Send(new SetTestMethodsCommand
            {
                Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteEccentricity = true,
                RepeatabilityTests = new[]
                {
                    new RepeatabilityTestSetupDto
                    {
                        Id = repeatability.Id, Source = TestSource.Spec, Title = "R1",
                        Point = new RepeatabilityTestSetupPointDto { SmallestNetWeight = RangedNumeric.Create(500m, null, null, null), TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null) } }
                    }
                },
                EccentricityTest = new EccentricityTestSetupDto
                {
                    Id = Guid.NewGuid(), Source = TestSource.Spec, Shape = PlatformShape.Rectangular, LoadReceptor = Position.Front,
                    Point = new EccentricityTestSetupPointDto { TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null) } }
                }
            });
            await LinearitySetupTests.FinishRepeatability(mediator, repeatability);
            await mediator.Send(new SetupEccentricityTestCommand { Stage = CertificateStage.AsFound });
            var eccentricity = (await mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Accuracy.Eccentricity.Id;

            // The eccentricity screen's setup element as the module's screens installer registers it, in the test's sub-workflow.
            container.Register(Component.For<ITestLoadLookupDialogService>().Instance(new ProxyGenerator().CreateInterfaceProxyWithoutTarget<ITestLoadLookupDialogService>(new EpTareRefusedTests.NoDialog())),
                Component.For<NorreRo.CommonUi.ScreenElements.TestLoad.TestLoadTranslations>(), Component.For<EccentricityTranslations>(),
                Component.For<PRIRONOR.Certificates.Common.UtilitiesService.IUtilitiesService>().Instance(new UtilitiesServiceStandIn(data)),
                Component.For<PRIRONOR.Certificates.Common.Models.IAccProjectSettings>().UsingFactoryMethod(() => NorreRo.Core.Models.AccProjectSettings.Initialize()));
            typeof(NorreRo.EP.Installers.ScreensInstaller).GetMethod("InstallEccentricity", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { container });
            container.InstallTestLoadElement().InstallTestLoadLookup();
            container.Resolve<IWorkflowStateHook>().SetState(new TestWorkflowState<TestId>("TECH-041-121326-PHARMA", eccentricity));
            var setup = (EccentricityTestSetupViewModel)container.Resolve<IScreenElement>("ECCENTRICITY-TEST-SETUP");
            await setup.Initialize(CancellationToken.None);

            var dispatcher = new EpTareRefusedTests.Dispatcher();
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(dispatcher);
            try
            {
                setup.Shape.Value = PlatformShape.Other;
                dispatcher.Settle();
                Assert.Empty(dispatcher.Escaped);
                Assert.Equal(new EccentricityTranslations().PlatformShapeRequired, Assert.Single(setup.Shape.Errors).Value);
                setup.Shape.Value = PlatformShape.Round;
                dispatcher.Settle();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }

            Assert.Empty(dispatcher.Escaped);
            Assert.True(setup.Shape.IsValid);
            Assert.Equal(PlatformShape.Round, (await mediator.Send(new GetEccentricityTestSetupQuery { Id = eccentricity })).Shape.Value);
            Assert.Equal(5, (await mediator.Send(new GetEccentricityTestPointQuery { TestId = eccentricity })).TestPoint.Readings.Length);
        }
    }
}
