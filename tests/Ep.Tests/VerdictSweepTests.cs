using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.EP.Application.Linearity.Commands;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.EP.Application.TestMethods.Commands;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Linearity.Commands;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;
using EpCertificate = PRIRONOR.Certificates.EP.Storage.Models.EpCertificate;
using LinearityIndications = PRIRONOR.Certificates.EP.Application.Linearity.Queries.GetLinearityIndicationsQuery;
using LinearityLoad = NorreRo.Common.Application.TestLoad.Queries.GetLinearityTestLoadQuery;

namespace Ep.Tests
{
    /// <summary>
    /// A new balance's accuracy tests judged on readings off their loads on both sides, as the certificate file holds
    /// their verdicts: a test's result follows its points' results.
    /// </summary>
    public class VerdictSweepTests
    {
        /// <summary> The method selection: the 2 kg repeatability test (read and finished) and the accuracy test given. </summary>
        private static async Task SelectMethods(IMediator mediator, RepeatabilityTestSetupDto repeatability, bool sensitivity, LinearityTestSetupDto linearity = null)
        {
            await mediator.Send(new SetTestMethodsCommand
            {
                Stage = CertificateStage.AsFound, ExecuteRepeatability = true, RepeatabilityTests = new[] { repeatability },
                ExecuteSensitivity = sensitivity, ExecuteLinearity = !sensitivity, LinearityTest = linearity
            });
            await LinearitySetupTests.FinishRepeatability(mediator, TestId.Create(repeatability.Id, CertificateStage.AsFound).Value);
            await mediator.Send(new SetupLinearityTestCommand { Stage = CertificateStage.AsFound });
        }

        private static RepeatabilityTestSetupDto Repeatability() => new()
        {
            Id = Guid.NewGuid(), Source = TestSource.Spec, Title = "R1",
            Point = new RepeatabilityTestSetupPointDto { SmallestNetWeight = RangedNumeric.Create(500m, null, null, null), TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null) } }
        };

        /// <summary> The test's points read, each off its load by its offset (in turn), then the test finished. </summary>
        private static async Task ReadAndFinish(IMediator mediator, TestId test, params decimal[] offsets)
        {
            var readings = (await mediator.Send(new LinearityIndications { Id = test })).ToList();
            for (var i = 0; i < readings.Count; i++)
            {
                var load = (await mediator.Send(new LinearityLoad(readings[i].ReadingId.PointId))).Value.TestLoad.TestLoad.OriginalValue;
                Assert.True((await mediator.Send(new SetLinearityTestPointReadingCommand<AuditableLinearityTestPointReadingCandidate>
                {
                    Reading = new AuditableLinearityTestPointReadingCandidate { ReadingId = readings[i].ReadingId, Value = RangedNumeric.Create(load + offsets[i], null, null, null) }
                })).IsSuccess);
            }
            Assert.True((await mediator.Send(new FinishLinearityTestCommand { Test = new FinishLinearityTestCandidate { TestId = test } })).IsSuccess);
        }

        /// <summary> The certificate file as it was written, read by a resolver of its own. </summary>
        private static async Task<EpCertificate> Filed(EpWalkTests run, string certificateId)
        {
            var container = run._fixture.Container;
            var file = await container.Resolve<IStorageRegistry>().GetRegisteredResolvers<EpCertificate>().Single().GetLocation(CancellationToken.None);
            return await (await container.Resolve<IModelStorageResolverFactory>().CreateResolver<EpCertificate>(certificateId, "PHARMA", file, CancellationToken.None)).Get(CancellationToken.None);
        }

        /// <summary>
        /// A new 6 kg balance's sensitivity test (its point at 6000 g, tolerance 3.0 g) read 3.5 g under its load: the
        /// point fails and so does the filed test (it kept the Passed its point had when it was set up).
        /// </summary>
        [Fact]
        public async Task A_sensitivity_point_read_past_its_tolerance_below_fails_the_filed_sensitivity_test()
        {
            using var run = EpResumeWalkTests.Run(new DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName), "TECH-051-121326-PHARMA");
            var mediator = run._fixture.Container.Resolve<IMediator>();
            await EpResumeWalkTests.NewCertificate(mediator, "TECH-051-121326-PHARMA");
            await SelectMethods(mediator, Repeatability(), sensitivity: true);
            var sensitivity = (await mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Accuracy.Sensitivity.Id;

            await ReadAndFinish(mediator, sensitivity, -3.5m);

            var filed = (await Filed(run, "TECH-051-121326-PHARMA")).Tests.AsFound.Sensitivity;
            Assert.Equal((PRIRONOR.Certificates.EP.Storage.Models.Common.TestResult.Failed, PRIRONOR.Certificates.EP.Storage.Models.Common.TestResult.Failed),
                (filed.Points.Single().PointResult, filed.Result));
        }

        /// <summary>
        /// A new balance's first certificate stores its linearity points (2000, 3000, 5000, 6000 g); the next
        /// certificate takes that setup and reads 1.1 g under 2000 g (past its 1.0 g), 0.5 g over 3000 g, 2.5 g over
        /// 5000 g and 3.0 g under 6000 g (both exactly on their tolerance): the first point fails, and so does the
        /// filed linearity test (a test set up from stored points kept the result it was set up with).
        /// </summary>
        [Fact]
        public async Task A_linearity_test_from_the_stored_setup_fails_when_a_point_read_below_fails()
        {
            var data = new DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName);
            using (var first = EpResumeWalkTests.Run(data, "TECH-052-121326-PHARMA"))
            {
                var mediator = first._fixture.Container.Resolve<IMediator>();
                await EpResumeWalkTests.NewCertificate(mediator, "TECH-052-121326-PHARMA");
                await SelectMethods(mediator, Repeatability(), sensitivity: false);
                await ReadAndFinish(mediator, (await mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Accuracy.Linearity.Id, 0m, 0m, 0m, 0m);
                await mediator.Publish(new CertificateFinishedEvent());
            }

            using var next = EpResumeWalkTests.Run(data, "TECH-053-121326-PHARMA");
            var nextMediator = next._fixture.Container.Resolve<IMediator>();
            await EpResumeWalkTests.NewCertificate(nextMediator, "TECH-053-121326-PHARMA");
            var setups = await nextMediator.Send(new GetTestSetupsQuery { Stage = CertificateStage.AsFound });
            await SelectMethods(nextMediator, Assert.Single(setups.Repeatability.AvailableTests).Value, false, Assert.Single(setups.Linearity.AvailableTests).Value);
            var linearity = (await nextMediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Accuracy.Linearity.Id;

            await ReadAndFinish(nextMediator, linearity, -1.1m, 0.5m, 2.5m, -3.0m);

            var filed = (await Filed(next, "TECH-053-121326-PHARMA")).Tests.AsFound.Linearity;
            Assert.Equal(new[] { "Failed", "Passed", "Passed", "Passed" }, filed.Points.OrderBy(p => p.PointNumber).Select(p => p.PointResult.ToString()));
            Assert.Equal(PRIRONOR.Certificates.EP.Storage.Models.Common.TestResult.Failed, filed.Result);
        }
    }
}
