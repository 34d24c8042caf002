using System;
using System.Linq;
using System.Threading.Tasks;
using Castle.MicroKernel.Registration;
using MediatR;
using NorreRo.Engine.Application.Commands;
using PRIRONOR.Certificates.EP.Application.Eccentricity.Commands;
using PRIRONOR.Certificates.EP.Application.Repeatability.Commands;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.EP.Application.TestMethods.Commands;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Queries;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace Ep.Tests
{
    /// <summary>
    /// A device's certificates one after another, each run of the program a new container (as EpWalkTests joins it)
    /// whose device registry keeps the stored specification data in one data folder.
    /// </summary>
    public class EpResumeWalkTests
    {
        internal static EpWalkTests Run(DataFolder data, string certificateId)
        {
            var run = new EpWalkTests();
            run._fixture.Container.Register(Component.For<PRIRONOR.Certificates.Common.ArmService.IArmService>()
                .Instance(new ArmServiceStandIn(data)).IsDefault().Named("data"));
            run._fixture.Container.Resolve<NorreRo.Engine.Integration.IWorkflowStateHook>()
                .SetState(new NorreRo.EP.Workflow.EpWorkflowState(certificateId, DeviceId.Create(42).Value));
            return run;
        }

        internal static async Task NewCertificate(IMediator mediator, string certificateId) =>
            Assert.True((await mediator.Send(new CreateCertificateCommand
            {
                CreateCertificateData = new CreateCertificateCandidate { CertificateId = certificateId, CertificateCode = "PHARMA", ServiceProvider = "SP", ArmDevice = CertificateJobTests.Balance() }
            })).IsSuccess);

        /// <summary>
        /// A new balance's first certificate sets up a repeatability test (2 kg, smallest net weight 500 g) and an
        /// eccentricity test (1.5 kg, rectangular, back) and is finished, which stores its setups as the device's
        /// specification data; the next certificate's method selection offers them, and taken they set up its tests.
        /// </summary>
        [Fact]
        public async Task The_next_certificate_of_a_device_is_set_up_with_the_tests_the_first_stored()
        {
            var data = new DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName);
            var repeatability = TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value;
            using (var first = Run(data, "TECH-011-121326-PHARMA"))
            {
                var mediator = first._fixture.Container.Resolve<IMediator>();
                await NewCertificate(mediator, "TECH-011-121326-PHARMA");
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
                        Id = Guid.NewGuid(), Source = TestSource.Spec, Shape = PlatformShape.Rectangular, LoadReceptor = Position.Back,
                        Point = new EccentricityTestSetupPointDto { TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(1500m, null, null, null) } }
                    }
                });
                await mediator.Send(new SetupRepeatabilityTestCommand { TestId = repeatability });
                await mediator.Send(new SetupEccentricityTestCommand { Stage = CertificateStage.AsFound });
                // The final screen's finish (EpWorkflow.OnFinish publishes it).
                await mediator.Publish(new CertificateFinishedEvent());
            }

            using var next = Run(data, "TECH-012-121326-PHARMA");
            var nextMediator = next._fixture.Container.Resolve<IMediator>();
            await NewCertificate(nextMediator, "TECH-012-121326-PHARMA");
            // The method selection: the stored setups offered, taken as they are.
            var setups = await nextMediator.Send(new GetTestSetupsQuery { Stage = CertificateStage.AsFound });
            var repeatabilitySetup = Assert.Single(setups.Repeatability.AvailableTests).Value;
            var eccentricitySetup = Assert.Single(setups.Eccentricity.AvailableTests).Value;
            await nextMediator.Send(new SetTestMethodsCommand
            {
                Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteEccentricity = true,
                RepeatabilityTests = new[] { repeatabilitySetup }, EccentricityTest = eccentricitySetup
            });
            var test = TestId.Create(repeatabilitySetup.Id, CertificateStage.AsFound).Value;
            await nextMediator.Send(new SetupRepeatabilityTestCommand { TestId = test });
            await nextMediator.Send(new SetupEccentricityTestCommand { Stage = CertificateStage.AsFound });

            var tests = (await next._fixture.Container.Resolve<IEntityRepository<EpCertificateModel>>().GetFromRepository(System.Threading.CancellationToken.None)).Tests.AsFound;
            var point = tests.RepeatabilityTests.Values.Single().Point;
            Assert.Equal((2000m, 500m), (point.TestLoad.TestLoadValue.OriginalValue, (decimal)point.SmallestNetWeight.Value));
            Assert.Equal((1500m, PlatformShape.Rectangular, Position.Back), (tests.Eccentricity.Point.TestLoad.TestLoadValue.OriginalValue, tests.Eccentricity.Point.Shape, tests.Eccentricity.Point.Receptor));
            Assert.True((await nextMediator.Send(new GetRepeatabilityTestIndicationsQuery { TestId = test })).IsSuccess);
        }
    }
}
