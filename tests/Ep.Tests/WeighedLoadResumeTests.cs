using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.Engine.Application.Commands;
using PRIRONOR.Certificates.EP.Application.Repeatability.Commands;
using PRIRONOR.Certificates.EP.Application.TestMethods.Commands;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Commands;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;
using PRIRONOR.Certificates.Shared.Domain.WeightSetData.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;
using EpCertificate = PRIRONOR.Certificates.EP.Storage.Models.EpCertificate;

namespace Ep.Tests
{
    /// <summary>
    /// The job of a resumed certificate whose loads are made of weights: one run of the program selects a weight set,
    /// weighs the repeatability test's 2 kg with its 2 kg piece and stores the certificate; the next run (a new
    /// container) registers the certificate's file as the workflow factory's resume does and loads it.
    /// </summary>
    public class WeighedLoadResumeTests
    {
        private const string Id = "TECH-003-121326-EP";
        private static readonly WeightId Piece = WeightId.Create("WS-1", 2000m, 1).Value;

        private static async Task Succeeds<T>(Task<CSharpFunctionalExtensions.Result<T, PRIRONOR.Certificates.DDD.Core.Domain.Validation.IValidationState>> request)
        {
            var result = await request;
            Assert.True(result.IsSuccess, result.IsFailure ? string.Join("; ", result.Error.ToErrors().Select(e => e.ErrorMessage)) : null);
        }

        [Fact]
        public async Task A_certificate_whose_repeatability_load_is_made_of_a_weight_set_is_resumed_by_a_new_run()
        {
            string file;
            using (var first = new EpFixture())
            {
                var mediator = first.Container.Resolve<IMediator>();
                await Succeeds(mediator.Send(new CreateCertificateCommand
                {
                    CreateCertificateData = new CreateCertificateCandidate
                    {
                        CertificateId = Id, CertificateCode = "EP", ServiceProvider = "SP", ServiceOrder = "SO-3", ArmDevice = CertificateJobTests.Balance()
                    }
                }));
                // The weight set screen: one set with a 2 kg piece.
                await Succeeds(mediator.Send(new SetSelectedWeightSetsCommand
                {
                    WeightSets = new SelectWeightSetsCandidate
                    {
                        WeightSets = new[]
                        {
                            new WeightSetDto
                            {
                                WeightSetNumber = "WS-1", Class = WeightSetClass.F1, Type = PRIRONOR.Certificates.Common.Models.WeightSetType.OIML,
                                WeightSystem = PRIRONOR.Certificates.Common.Models.WeightSystem.Metric,
                                Items = new[] { new WeightSetItemDto { WeightId = Piece, NominalInGrams = 2000m, NominalInUoM = 2m, NominalUnitOfMeasure = PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure.Kilogram } }
                            }
                        }
                    }
                }));
                var test = TestId.Create(System.Guid.NewGuid(), CertificateStage.AsFound).Value;
                await mediator.Send(new SetTestMethodsCommand
                {
                    Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteLinearity = true,
                    RepeatabilityTests = new[]
                    {
                        new RepeatabilityTestSetupDto
                        {
                            Id = test.Id, Source = TestSource.Spec, Title = "R1",
                            Point = new RepeatabilityTestSetupPointDto { SmallestNetWeight = RangedNumeric.Create(500m, null, null, null), TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null) } }
                        }
                    }
                });
                // The repeatability screen: the load weighed with the piece, ten readings, the test finished.
                await mediator.Send(new SetupRepeatabilityTestCommand { TestId = test });
                await Succeeds(mediator.Send(new SetRepeatabilityTestLoadCommand<AuditableRepeatabilityTestLoadCandidate>
                {
                    TestLoad = new AuditableRepeatabilityTestLoadCandidate { TestId = test, TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null), UsedWeights = new[] { Piece } } }
                }));
                var readings = (await mediator.Send(new PRIRONOR.Certificates.Shared.Application.Repeatability.Queries.GetRepeatabilityTestIndicationsQuery { TestId = test })).Value.Readings;
                foreach (var reading in readings)
                    await Succeeds(mediator.Send(new SetRepeatabilityTestReadingCommand<AuditableRepeatabilityTestReadingCandidate>
                    {
                        Reading = new AuditableRepeatabilityTestReadingCandidate { ReadingId = reading.Value.ReadingId, Value = RangedNumeric.Create(2000.1m, null, null, null) }
                    }));
                await Succeeds(mediator.Send(new FinishRepeatabilityTestCommand { Test = new FinishRepeatabilityTestCandidate { TestId = test } }));
                file = await first.Container.Resolve<IStorageRegistry>().GetRegisteredResolvers<EpCertificate>().Single().GetLocation(CancellationToken.None);
            }

            using var next = new EpFixture();
            var resolver = await next.Container.Resolve<IModelStorageResolverFactory>().CreateResolver<EpCertificate>(Id, "EP", file, CancellationToken.None);
            next.Container.Resolve<IStorageRegistry>().RegisterStorage(resolver);
            await Succeeds(next.Container.Resolve<IMediator>().Send(new LoadCertificateCommand
            {
                ResumeCertificateData = new ResumeCertificateCandidate { CertificateId = Id, CertificateCode = "EP", CertificatePath = file, ArmDevice = CertificateJobTests.Balance() }
            }));

            var restored = await next.Container.Resolve<IEntityRepository<EpCertificateModel>>().GetFromRepository(CancellationToken.None);
            var point = restored.Tests.AsFound.RepeatabilityTests.Values.Single().Point;
            Assert.Equal(new[] { Piece }, point.TestLoad.UsedWeightIds);
            Assert.Equal(TestResult.Passed, point.Result);
        }
    }
}
