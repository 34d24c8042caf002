using System.Linq;
using System.Threading.Tasks;
using MediatR;
using NorreRo.Common.Application.TestLoad.Queries;
using NorreRo.Engine.Application.Commands;
using PRIRONOR.Certificates.EP.Application.Linearity.Commands;
using PRIRONOR.Certificates.EP.Application.Linearity.Queries;
using PRIRONOR.Certificates.EP.Application.Repeatability.Commands;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Commands;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Queries;
using PRIRONOR.Certificates.Shared.Domain.Repeatability.Candidates;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.EP.Application.TestMethods.Commands;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Linearity.Commands;
using PRIRONOR.Certificates.Shared.Domain.Linearity.Candidates;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace Ep.Tests
{
    /// <summary>
    /// The linearity screens' requests through the module's container, each on a new certificate whose As Found
    /// repeatability test is finished (linearity comes after it).
    /// </summary>
    public class LinearitySetupTests
    {
        private static async Task<IMediator> NewCertificate(EpFixture fixture)
        {
            var mediator = fixture.Container.Resolve<IMediator>();
            Assert.True((await mediator.Send(new CreateCertificateCommand
            {
                CreateCertificateData = new CreateCertificateCandidate
                {
                    CertificateId = "TECH-007-121326-EP", CertificateCode = "EP", ServiceProvider = "SP", ServiceOrder = "SO-7",
                    ArmDevice = CertificateJobTests.Balance()
                }
            })).IsSuccess);
            return mediator;
        }

        private static async Task<IMediator> NewCertificateWithLinearity(EpFixture fixture)
        {
            var mediator = await NewCertificate(fixture);
            await mediator.Send(new SetTestMethodsCommand
            {
                Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteLinearity = true,
                RepeatabilityTests = new[]
                {
                    new RepeatabilityTestSetupDto
                    {
                        Id = RepeatabilityId.Id, Source = TestSource.Spec, Title = "R1",
                        Point = new RepeatabilityTestSetupPointDto { SmallestNetWeight = RangedNumeric.Create(500m, null, null, null), TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null) } }
                    }
                }
            });
            await FinishRepeatability(mediator, RepeatabilityId);
            await mediator.Send(new SetupLinearityTestCommand { Stage = CertificateStage.AsFound });
            return mediator;
        }

        private static readonly TestId RepeatabilityId = TestId.Create(System.Guid.NewGuid(), CertificateStage.AsFound).Value;

        /// <summary> The repeatability screen: the set-up test takes its ten readings and is finished. </summary>
        internal static async Task FinishRepeatability(IMediator mediator, TestId testId)
        {
            await mediator.Send(new SetupRepeatabilityTestCommand { TestId = testId });
            foreach (var reading in (await mediator.Send(new GetRepeatabilityTestIndicationsQuery { TestId = testId })).Value.Readings)
            {
                await mediator.Send(new SetRepeatabilityTestReadingCommand<AuditableRepeatabilityTestReadingCandidate>
                {
                    Reading = new AuditableRepeatabilityTestReadingCandidate { ReadingId = reading.Value.ReadingId, Value = RangedNumeric.Create(2000m, null, null, null) }
                });
            }
            Assert.True((await mediator.Send(new FinishRepeatabilityTestCommand { Test = new FinishRepeatabilityTestCandidate { TestId = testId } })).IsSuccess);
        }

        private static async Task<TestId> LinearityId(IMediator mediator, CertificateStage stage) =>
            (await mediator.Send(new GetCertificateTestOverviewQuery { Stage = stage })).Accuracy.Linearity.Id;

        /// <summary>
        /// The linearity setup screen: the technician tares a point, then changes its load; the point takes both.
        /// </summary>
        [Fact]
        public async Task A_linearity_point_takes_the_tare_and_then_the_load_its_setup_sets()
        {
            using var fixture = new EpFixture();
            var mediator = await NewCertificateWithLinearity(fixture);
            var points = (await mediator.Send(new GetLinearityTestPointsQuery { Id = await LinearityId(mediator, CertificateStage.AsFound) })).ToList();

            await mediator.Send(new SetLinearityPointTareCommand { PointId = points[0].PointId, Tare = 100m });
            Assert.Equal(100m, (await mediator.Send(new GetLinearityTestPointSetupQuery { Id = points[0].PointId })).Tare.Value.Value.OriginalValue);

            Assert.True((await mediator.Send(new SetLinearityTestPointTestLoadCommand<AuditableLinearityTestPointTestLoadCandidate>
            {
                TestLoad = new AuditableLinearityTestPointTestLoadCandidate { PointId = points[0].PointId, TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2500m, null, null, null), UsedWeights = new WeightId[0] } }
            })).IsSuccess);
            Assert.Equal(2500m, (await mediator.Send(new GetLinearityTestLoadQuery(points[0].PointId))).Value.TestLoad.TestLoad.OriginalValue);
        }

        /// <summary> A specification's linearity setup with a load under 5% of capacity (100 g of 6000 g): that load is
        /// left out, and the highest load kept is the sensitivity point. </summary>
        [Fact]
        public async Task A_linearity_setup_with_a_load_under_five_percent_keeps_its_sensitivity_point()
        {
            using var fixture = new EpFixture();
            var mediator = await NewCertificate(fixture);
            await mediator.Send(new SetTestMethodsCommand
            {
                Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteLinearity = true,
                RepeatabilityTests = new[]
                {
                    new RepeatabilityTestSetupDto
                    {
                        Id = RepeatabilityId.Id, Source = TestSource.Spec, Title = "R1",
                        Point = new RepeatabilityTestSetupPointDto { SmallestNetWeight = RangedNumeric.Create(500m, null, null, null), TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null) } }
                    }
                },
                LinearityTest = new LinearityTestSetupDto
                {
                    Id = System.Guid.NewGuid(), Source = TestSource.Spec,
                    Points = new System.Collections.ObjectModel.Collection<LinearityTestSetupPointDto>(new[] { 100m, 3000m, 6000m }
                        .Select(l => new LinearityTestSetupPointDto { TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(l, null, null, null) } }).ToList())
                }
            });
            await FinishRepeatability(mediator, RepeatabilityId);
            await mediator.Send(new SetupLinearityTestCommand { Stage = CertificateStage.AsFound });

            var points = await mediator.Send(new GetLinearityTestPointsQuery { Id = await LinearityId(mediator, CertificateStage.AsFound) });
            Assert.Equal(6000m, Assert.Single(points, p => p.IsSensitivityPoint).TestLoad.TestLoad.OriginalValue);
        }

        /// <summary> As Left, the method selection offers a repeatability test added As Found (a new balance's only way to
        /// one). </summary>
        [Fact]
        public async Task The_as_left_method_selection_offers_a_repeatability_test_added_as_found()
        {
            using var fixture = new EpFixture();
            var mediator = await NewCertificate(fixture);
            await mediator.Send(new SetTestMethodsCommand { Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteLinearity = true, RepeatabilityTests = new RepeatabilityTestSetupDto[0] });
            await mediator.Send(new AddRepeatabilityTestCommand { Stage = CertificateStage.AsFound });

            var setups = await mediator.Send(new GetTestSetupsQuery { Stage = CertificateStage.AsLeft });
            Assert.Single(setups.Repeatability.AvailableTests);
        }

        /// <summary>
        /// As Left, the method selection offers the finished As Found linearity test; taken, it is set up with the
        /// As Found test's loads.
        /// </summary>
        [Fact]
        public async Task The_as_left_linearity_test_is_set_up_from_the_as_found_one()
        {
            using var fixture = new EpFixture();
            var mediator = await NewCertificateWithLinearity(fixture);
            var asFoundId = await LinearityId(mediator, CertificateStage.AsFound);
            foreach (var reading in await mediator.Send(new GetLinearityIndicationsQuery { Id = asFoundId }))
            {
                var load = (await mediator.Send(new GetLinearityTestLoadQuery(reading.ReadingId.PointId))).Value.TestLoad.TestLoad.OriginalValue;
                await mediator.Send(new SetLinearityTestPointReadingCommand<AuditableLinearityTestPointReadingCandidate>
                {
                    Reading = new AuditableLinearityTestPointReadingCandidate { ReadingId = reading.ReadingId, Value = RangedNumeric.Create(load, null, null, null) }
                });
            }
            Assert.True((await mediator.Send(new FinishLinearityTestCommand { Test = new FinishLinearityTestCandidate { TestId = asFoundId } })).IsSuccess);

            var setups = await mediator.Send(new GetTestSetupsQuery { Stage = CertificateStage.AsLeft });
            var setup = Assert.Single(setups.Linearity.AvailableTests).Value;
            Assert.Equal(TestSource.AsFound, setup.Source);
            await mediator.Send(new SetTestMethodsCommand
            {
                Stage = CertificateStage.AsLeft, ExecuteRepeatability = true, ExecuteLinearity = true,
                RepeatabilityTests = setups.Repeatability.AvailableTests.Select(t => t.Value).ToList(), LinearityTest = setup
            });
            await FinishRepeatability(mediator, TestId.Create(RepeatabilityId.Id, CertificateStage.AsLeft).Value);
            await mediator.Send(new SetupLinearityTestCommand { Stage = CertificateStage.AsLeft });

            var asFoundLoads = (await mediator.Send(new GetLinearityTestPointsQuery { Id = asFoundId })).Select(p => p.TestLoad.TestLoad.OriginalValue);
            var asLeftLoads = (await mediator.Send(new GetLinearityTestPointsQuery { Id = await LinearityId(mediator, CertificateStage.AsLeft) })).Select(p => p.TestLoad.TestLoad.OriginalValue);
            Assert.Equal(asFoundLoads, asLeftLoads);
        }
    }
}
