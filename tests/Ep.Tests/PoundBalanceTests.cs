using System;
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
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.EP.Application.TestMethods.Commands;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Commands;
using PRIRONOR.Certificates.Shared.Application.Linearity.Commands;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Commands;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.Eccentricity.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;
using PRIRONOR.Certificates.Shared.Domain.WeightSetData.WeightSets;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;
using EpCertificate = PRIRONOR.Certificates.EP.Storage.Models.EpCertificate;

namespace Ep.Tests
{
    /// <summary>
    /// A new balance weighing in lb (20 lb, d 0.001 lb) and an ASTM 1 set of the registry, its pieces held in grams
    /// (10, 5, 2, 1 and 0.5 lb): the set is offered with its pieces in lb as marked, and the tests' loads are made of
    /// them (repeatability and eccentricity 5 lb of the 5 lb piece, a linearity point 10 lb of the 10 lb piece); the
    /// eccentricity and linearity readings off the loads on both sides are judged (the linearity's 0.05 % tolerance, 0.0075 lb
    /// at 15 lb, fails 0.02 lb off), and a new run reads the loads back with their weights.
    /// 063's pound factor (0.002204622 lb a gram) made the 5 lb piece 4.9999985897 lb, and the load rules compared the
    /// converted sum unrounded, so every load of pound weights was refused (CouldNotFindWeightSets).
    /// </summary>
    public class PoundBalanceTests
    {
        private const string Id = "TECH-071-121326-PHARMA";

        private static async Task Ok<T>(Task<CSharpFunctionalExtensions.Result<T, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState>> request)
        {
            var result = await request;
            Assert.True(result.IsSuccess, result.IsFailure ? string.Join("; ", result.Error.ToErrors().Select(e => e.ErrorCode)) : null);
        }

        [Fact]
        public async Task Loads_of_pound_weights_held_in_grams_are_taken_judged_and_read_back_on_a_balance_in_lb()
        {
            var data = new DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName);
            var pounds = new[] { 10m, 5m, 2m, 1m, 0.5m };
            data.WriteList("equipment.xml", "Equipment", new[] { new Equipment
            {
                Id = 1, EquipmentNumber = "AS-1", EquipmentType = new EquipmentType { Id = 1, Name = "Weight Set" }, IsPrimary = true, CalibrationDueDate = DateTime.Today.AddYears(1),
                Details = "<Details><EquipmentAttribute Name=\"WeightSetType\" Value=\"ASTM\" /><EquipmentAttribute Name=\"Class\" Value=\"ASTM 1\" /><EquipmentAttribute Name=\"WeightSystem\" Value=\"Avoirdupois\" />"
                    + string.Concat(pounds.Select((lb, i) => $"<WeightDetail Nominal=\"{lb * 453.59237m}\" NominalUom=\"lb\" Order=\"{i + 1}\" Uncertainty=\"{lb / 1000m}\" Tolerance=\"{lb / 500m}\" />")) + "</Details>"
            } });
            var device = CertificateJobTests.Balance();
            (device.DeviceConfigurationWeighingData.UnitOfMeasure, device.DeviceConfigurationWeighingData.Capacity1, device.DeviceConfigurationWeighingData.D1) = ("lb", 20m, 0.001m);
            var repeatability = TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value;
            var eccentricity = TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value;
            var five = new[] { WeightId.Create("AS-1", 5m * 453.59237m, 2).Value };
            string file;
            TestPointId point;
            using (var run = EpResumeWalkTests.Run(data, Id))
            {
                var mediator = run._fixture.Container.Resolve<IMediator>();
                await Ok(mediator.Send(new CreateCertificateCommand { CreateCertificateData = new CreateCertificateCandidate { CertificateId = Id, CertificateCode = "PHARMA", ServiceProvider = "SP", ArmDevice = device } }));
                var set = Assert.Single((await mediator.Send(new GetAvailableWeightSetsQuery())).Value);
                Assert.Equal(pounds, set.Items.Select(i => i.NominalInUoM));
                await Ok(mediator.Send(new SetSelectedWeightSetsCommand { WeightSets = new SelectWeightSetsCandidate { WeightSets = new[] { set } } }));
                var load = new TestLoadDto { TestLoad = RangedNumeric.Create(5m, null, null, null) };
                await mediator.Send(new SetTestMethodsCommand
                {
                    Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteLinearity = true, ExecuteEccentricity = true,
                    RepeatabilityTests = new[] { new RepeatabilityTestSetupDto { Id = repeatability.Id, Source = TestSource.Spec, Title = "R1", Point = new RepeatabilityTestSetupPointDto { SmallestNetWeight = RangedNumeric.Create(2m, null, null, null), TestLoad = load } } },
                    EccentricityTest = new EccentricityTestSetupDto { Id = eccentricity.Id, Source = TestSource.Spec, Shape = PlatformShape.Round, LoadReceptor = Position.Front, Point = new EccentricityTestSetupPointDto { TestLoad = load } }
                });
                await mediator.Send(new SetupRepeatabilityTestCommand { TestId = repeatability });
                await mediator.Send(new SetupEccentricityTestCommand { Stage = CertificateStage.AsFound });
                var weighed = new TestLoadDto { TestLoad = RangedNumeric.Create(5m, null, null, null), UsedWeights = five };
                await Ok(mediator.Send(new SetRepeatabilityTestLoadCommand<AuditableRepeatabilityTestLoadCandidate> { TestLoad = new AuditableRepeatabilityTestLoadCandidate { TestId = repeatability, TestLoad = weighed } }));
                await Ok(mediator.Send(new SetEccentricityTestLoadCommand<AuditableEccentricityTestLoadCandidate> { TestLoad = new AuditableEccentricityTestLoadCandidate { TestId = eccentricity, TestLoad = weighed } }));
                var positions = (await mediator.Send(new GetEccentricityTestPointQuery { TestId = eccentricity })).TestPoint.Readings;
                foreach (var (reading, value) in positions.Zip(new[] { 5.000m, 5.002m, 4.998m, 5.001m, 4.999m }))
                    await Ok(mediator.Send(new SetEccentricityTestReadingCommand<AuditableEccentricityTestReadingCandidate>
                    {
                        Reading = new AuditableEccentricityTestReadingCandidate { ReadingId = reading.ReadingId, Value = RangedNumeric.Create(value, null, null, null) }
                    }));
                Assert.Equal(TestResult.Passed, (await mediator.Send(new GetEccentricityTestResultsQuery { TestId = eccentricity })).Result);
                await Ok(mediator.Send(new FinishEccentricityTestCommand { Test = new FinishEccentricityTestCandidate { TestId = eccentricity } }));
                await mediator.Send(new SetupLinearityTestCommand { Stage = CertificateStage.AsFound });

                // The linearity's points (5, 10, 15, 20 lb): the second weighed with the 10 lb piece, each read off its load.
                var linearity = (await mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Accuracy.Linearity.Id;
                var readings = (await mediator.Send(new GetLinearityIndicationsQuery { Id = linearity })).ToArray();
                point = readings[1].ReadingId.PointId;
                await Ok(mediator.Send(new SetLinearityTestPointTestLoadCommand<AuditableLinearityTestPointTestLoadCandidate>
                {
                    TestLoad = new AuditableLinearityTestPointTestLoadCandidate { PointId = point, TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(10m, null, null, null), UsedWeights = new[] { WeightId.Create("AS-1", 10m * 453.59237m, 1).Value } } }
                }));
                var deviations = new[] { -0.002m, 0.002m, -0.02m, 0.02m };
                for (var i = 0; i < readings.Length; i++)
                    await Ok(mediator.Send(new SetLinearityTestPointReadingCommand<AuditableLinearityTestPointReadingCandidate>
                    {
                        Reading = new AuditableLinearityTestPointReadingCandidate { ReadingId = readings[i].ReadingId, Value = RangedNumeric.Create(5m * (i + 1) + deviations[i], null, null, null) }
                    }));
                Assert.Equal(new[] { TestResult.Passed, TestResult.Passed, TestResult.Failed, TestResult.Failed }, (await mediator.Send(new GetLinearityResultsQuery { Id = linearity })).Select(p => p.Result));
                file = await run._fixture.Container.Resolve<IStorageRegistry>().GetRegisteredResolvers<EpCertificate>().Single().GetLocation(CancellationToken.None);
            }

            using var next = EpResumeWalkTests.Run(data, Id);
            next._fixture.Container.Resolve<IStorageRegistry>().RegisterStorage(await next._fixture.Container.Resolve<IModelStorageResolverFactory>().CreateResolver<EpCertificate>(Id, "PHARMA", file, CancellationToken.None));
            await Ok(next._fixture.Container.Resolve<IMediator>().Send(new LoadCertificateCommand
            {
                ResumeCertificateData = new ResumeCertificateCandidate { CertificateId = Id, CertificateCode = "PHARMA", CertificatePath = file, ArmDevice = device }
            }));
            var tests = (await next._fixture.Container.Resolve<IEntityRepository<EpCertificateModel>>().GetFromRepository(CancellationToken.None)).Tests.AsFound;
            Assert.Equal(five, tests.RepeatabilityTests.Values.Single().Point.TestLoad.UsedWeightIds);
            Assert.Equal(five, tests.Eccentricity.Point.TestLoad.UsedWeightIds);
            Assert.Equal(10m, tests.Linearity.Points[point].TestLoad.TestLoadValue.OriginalValue);
        }
    }
}
