using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.Engine.Application.Commands;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.EP.Application.Eccentricity.Commands;
using PRIRONOR.Certificates.EP.Application.Eccentricity.Queries;
using PRIRONOR.Certificates.EP.Application.Linearity.Commands;
using PRIRONOR.Certificates.EP.Application.Linearity.Queries;
using PRIRONOR.Certificates.EP.Application.Repeatability.Commands;
using PRIRONOR.Certificates.EP.Application.Repeatability.Queries;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Queries;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.EP.Application.TestMethods.Commands;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;
using PRIRONOR.Certificates.Shared.Application.Linearity.Commands;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Commands;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using PRIRONOR.Certificates.Shared.Domain.WeightSetData.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;
using static Ep.Tests.WeighedLoadResumeTests;
using EpCertificate = PRIRONOR.Certificates.EP.Storage.Models.EpCertificate;

namespace Ep.Tests
{
    /// <summary>
    /// A new device from the registry with its optional fields empty, loads made of weights, readings off nominal on
    /// both sides of the load, inside and outside the tolerance; the certificate resumed by a new run (a new container),
    /// which finds each verdict, weight and tare as stored and finishes the linearity test.
    /// </summary>
    public class EpOffNominalWalkTests
    {
        private const string Id = "TECH-009-121326-EP";
        /// <summary> A registry record with only what it must have (a serial number: the device model refuses none). </summary>
        private static Device NewDevice() => new Device
        {
            Id = 43, CustomerId = 8, ModelName = "XPE205", ModelType = "Balance", SerialNumber = "SN-9",
            Customer = new Customer { Id = 8, Name = "Lab" },
            DeviceConfigurationWeighingData = new DeviceConfigurationWeighing { Capacity1 = 6000m, D1 = 0.1m, Ranges = 1, UnitOfMeasure = "g", InstrumentType = "OIMLClassIII" }
        };

        [Fact]
        public async Task Off_nominal_readings_on_weighed_loads_are_judged_and_kept_with_their_tares_by_a_new_run()
        {
            string file;
            TestId eccentricity = TestId.Create(System.Guid.NewGuid(), CertificateStage.AsFound).Value, linearity,
                repeatability = TestId.Create(System.Guid.NewGuid(), CertificateStage.AsFound).Value;
            using (var first = new EpFixture())
            {
                var mediator = first.Container.Resolve<IMediator>();
                await Succeeds(mediator.Send(new CreateCertificateCommand
                {
                    CreateCertificateData = new CreateCertificateCandidate { CertificateId = Id, CertificateCode = "EP", ServiceProvider = "SP", ArmDevice = NewDevice() }
                }));
                await SelectPiece(mediator);
                await mediator.Send(new SetTestMethodsCommand
                {
                    Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteEccentricity = true, ExecuteLinearity = true,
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
                        Id = eccentricity.Id, Source = TestSource.Spec, Shape = PlatformShape.Round, LoadReceptor = Position.Front,
                        Point = new EccentricityTestSetupPointDto { TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null) } }
                    }
                });

                // Repeatability on 2000 g made of the 2 kg piece: readings 0.1 g under and over, s = 0.1054 g,
                // 2s / 500 g = 0.0004 within 0.001.
                await mediator.Send(new SetupRepeatabilityTestCommand { TestId = repeatability });
                await Succeeds(mediator.Send(new SetRepeatabilityTestLoadCommand<AuditableRepeatabilityTestLoadCandidate>
                {
                    TestLoad = new AuditableRepeatabilityTestLoadCandidate { TestId = repeatability, TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null), UsedWeights = new[] { Piece } } }
                }));
                var index = 0;
                foreach (var reading in (await mediator.Send(new GetRepeatabilityTestIndicationsQuery { TestId = repeatability })).Value.Readings)
                    await Succeeds(mediator.Send(new SetRepeatabilityTestReadingCommand<AuditableRepeatabilityTestReadingCandidate>
                    {
                        Reading = new AuditableRepeatabilityTestReadingCandidate { ReadingId = reading.Value.ReadingId, Value = RangedNumeric.Create(index++ % 2 == 0 ? 1999.9m : 2000.1m, null, null, null) }
                    }));
                var repeatabilityResults = await mediator.Send(new GetRepeatabilityTestResultsQuery { TestId = repeatability });
                Assert.Equal(TestResult.Passed, repeatabilityResults.Result);
                await Succeeds(mediator.Send(new FinishRepeatabilityTestCommand { Test = new FinishRepeatabilityTestCandidate { TestId = repeatability } }));

                // Eccentricity on 2000 g made of the 2 kg piece: tolerance 0.05 % = 1.0 g; the readings 1.0 g under and
                // over the centre pass (|-1.0| <= 1.0).
                await mediator.Send(new SetupEccentricityTestCommand { Stage = CertificateStage.AsFound });
                await Succeeds(mediator.Send(new SetEccentricityTestLoadCommand<AuditableEccentricityTestLoadCandidate>
                {
                    TestLoad = new AuditableEccentricityTestLoadCandidate { TestId = eccentricity, TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null), UsedWeights = new[] { Piece } } }
                }));
                var point = await mediator.Send(new GetEccentricityTestPointQuery { TestId = eccentricity });
                var values = new[] { 2000.0m, 1999.0m, 2001.0m, 1999.5m, 2000.5m };
                for (var i = 0; i < values.Length; i++)
                    await Succeeds(mediator.Send(new SetEccentricityTestReadingCommand<AuditableEccentricityTestReadingCandidate>
                    {
                        Reading = new AuditableEccentricityTestReadingCandidate { ReadingId = point.TestPoint.Readings[i].ReadingId, Value = RangedNumeric.Create(values[i], null, null, null) }
                    }));
                var results = await mediator.Send(new GetEccentricityTestResultsQuery { TestId = eccentricity });
                Assert.Equal((1.0m, 1.0m, TestResult.Passed), (results.MaximumDeviation.Value.OriginalValue, results.Tolerance.OriginalValue, results.Result));
                await Succeeds(mediator.Send(new FinishEccentricityTestCommand { Test = new FinishEccentricityTestCandidate { TestId = eccentricity } }));

                // Linearity on 2000 (the 2 kg piece), 3000, 5000, 6000 g, tolerances 0.05 % = 1.0, 1.5, 2.5, 3.0 g:
                // 1999.0 (-1.0, pass), 3001.6 (+1.6, fail), 4997.4 (-2.6, fail), 6003.0 (+3.0, pass).
                await mediator.Send(new SetupLinearityTestCommand { Stage = CertificateStage.AsFound });
                linearity = (await mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Accuracy.Linearity.Id;
                var readings = (await mediator.Send(new GetLinearityIndicationsQuery { Id = linearity })).ToList();
                await Succeeds(mediator.Send(new SetLinearityTestPointTestLoadCommand<AuditableLinearityTestPointTestLoadCandidate>
                {
                    TestLoad = new AuditableLinearityTestPointTestLoadCandidate { PointId = readings[0].ReadingId.PointId, TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null), UsedWeights = new[] { Piece } } }
                }));
                // The third point tared with 100 g, the others not.
                await mediator.Send(new SetLinearityPointTareCommand { PointId = readings[2].ReadingId.PointId, Tare = 100m });
                var offsets = new[] { -1m, 1m, -1m, 1m };
                var extra = new[] { 0m, 0.1m, -0.1m, 0m };
                for (var i = 0; i < readings.Count; i++)
                {
                    var load = (await mediator.Send(new NorreRo.Common.Application.TestLoad.Queries.GetLinearityTestLoadQuery(readings[i].ReadingId.PointId))).Value.TestLoad.TestLoad.OriginalValue;
                    await Succeeds(mediator.Send(new SetLinearityTestPointReadingCommand<AuditableLinearityTestPointReadingCandidate>
                    {
                        Reading = new AuditableLinearityTestPointReadingCandidate { ReadingId = readings[i].ReadingId, Value = RangedNumeric.Create(load + offsets[i] * load * 0.0005m + extra[i], null, null, null) }
                    }));
                }
                var linearityResults = (await mediator.Send(new GetLinearityResultsQuery { Id = linearity })).ToList();
                Assert.Equal(new[] { TestResult.Passed, TestResult.Failed, TestResult.Failed, TestResult.Passed }, linearityResults.Select(r => r.Result));
                file = await first.Container.Resolve<IStorageRegistry>().GetRegisteredResolvers<EpCertificate>().Single().GetLocation(CancellationToken.None);
            }

            using var next = new EpFixture();
            var resolver = await next.Container.Resolve<IModelStorageResolverFactory>().CreateResolver<EpCertificate>(Id, "EP", file, CancellationToken.None);
            next.Container.Resolve<IStorageRegistry>().RegisterStorage(resolver);
            var nextMediator = next.Container.Resolve<IMediator>();
            await Succeeds(nextMediator.Send(new LoadCertificateCommand
            {
                ResumeCertificateData = new ResumeCertificateCandidate { CertificateId = Id, CertificateCode = "EP", CertificatePath = file, ArmDevice = NewDevice() }
            }));
            var resumed = await nextMediator.Send(new GetEccentricityTestResultsQuery { TestId = eccentricity });
            Assert.Equal((1.0m, 1.0m, TestResult.Passed), (resumed.MaximumDeviation.Value.OriginalValue, resumed.Tolerance.OriginalValue, resumed.Result));
            var resumedLinearity = (await nextMediator.Send(new GetLinearityResultsQuery { Id = linearity })).ToList();
            Assert.Equal(new[] { TestResult.Passed, TestResult.Failed, TestResult.Failed, TestResult.Passed }, resumedLinearity.Select(r => r.Result));
            // Each point keeps its own tare (none, read as 0, or the 100 g), not its load.
            var tares = new System.Collections.Generic.List<decimal?>();
            foreach (var r in resumedLinearity)
                tares.Add((await nextMediator.Send(new GetLinearityTestPointSetupQuery { Id = r.PointId })).Tare.Value?.OriginalValue);
            Assert.Equal(new decimal?[] { 0m, 0m, 100m, 0m }, tares);
            var restored = await next.Container.Resolve<IEntityRepository<EpCertificateModel>>().GetFromRepository(CancellationToken.None);
            Assert.Equal(new[] { Piece }, restored.Tests.AsFound.Eccentricity.Point.TestLoad.UsedWeightIds);
            await Succeeds(nextMediator.Send(new FinishLinearityTestCommand { Test = new FinishLinearityTestCandidate { TestId = linearity } }));
        }
    }
}
