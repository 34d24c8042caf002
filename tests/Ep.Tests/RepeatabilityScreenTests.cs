using System;
using System.Linq;
using System.Threading.Tasks;
using MediatR;
using NorreRo.Engine.Application.Commands;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.EP.Application.Repeatability.Commands;
using PRIRONOR.Certificates.EP.Application.Repeatability.Queries;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.EP.Application.TestMethods.Commands;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Repeatability.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace Ep.Tests
{
    /// <summary>
    /// What the repeatability screen (048 RepeatabilityViewModel) asks of a test when it opens: its state, by which it
    /// applies its rule that every reading is confirmed, keeps the readings read-only until the setup is valid and
    /// unlocks them then (RepeatabilityExecutionViewModel.SetReadonly, only for Started).
    /// </summary>
    public class RepeatabilityScreenTests
    {
        /// <summary>
        /// The summary's clone of a finished repeatability test (the technician's own test, source Manual) is in
        /// progress as a test of the specification is: its screen asks for its readings to be confirmed before it
        /// can be finished, and unlocks them once its setup is valid.
        /// </summary>
        [Fact]
        public async Task A_cloned_test_is_in_progress_for_its_screen()
        {
            const string id = "TECH-061-121326-PHARMA";
            using var run = EpResumeWalkTests.Run(new DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName), id);
            var mediator = run._fixture.Container.Resolve<IMediator>();
            var first = TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value;
            await EpResumeWalkTests.NewCertificate(mediator, id);
            await mediator.Send(new SetTestMethodsCommand
            {
                Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteLinearity = true,
                RepeatabilityTests = new[]
                {
                    new RepeatabilityTestSetupDto
                    {
                        Id = first.Id, Source = TestSource.Spec, Title = "R1",
                        Point = new RepeatabilityTestSetupPointDto { SmallestNetWeight = RangedNumeric.Create(500m, null, null, null), TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null) } }
                    }
                }
            });
            await LinearitySetupTests.FinishRepeatability(mediator, first);
            await mediator.Send(new CloneRepeatabilityTestCommand(first));
            var clone = (await mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Repeatability.RepeatabilityTests.Single(t => t.Id != first).Id;

            Assert.Equal(TestState.Started, await mediator.Send(new GetRepeatabilityTestStateQuery { TestId = clone }));
        }

        /// <summary> A 220 g balance (under the 1 kg lower bound): its specification's 100 g repeatability test is set up. </summary>
        [Fact]
        public async Task A_balance_under_one_kilogram_sets_up_its_repeatability_test()
        {
            using var fixture = new EpFixture();
            var mediator = fixture.Container.Resolve<IMediator>();
            var balance = CertificateJobTests.Balance();
            balance.DeviceConfigurationWeighingData.Capacity1 = 220m;
            Assert.True((await mediator.Send(new CreateCertificateCommand
            {
                CreateCertificateData = new CreateCertificateCandidate { CertificateId = "TECH-008-121326-EP", CertificateCode = "EP", ServiceProvider = "SP", ServiceOrder = "SO-8", ArmDevice = balance }
            })).IsSuccess);
            var testId = TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value;
            await mediator.Send(new SetTestMethodsCommand
            {
                Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteLinearity = true,
                RepeatabilityTests = new[]
                {
                    new RepeatabilityTestSetupDto
                    {
                        Id = testId.Id, Source = TestSource.Spec, Title = "R1",
                        Point = new RepeatabilityTestSetupPointDto { SmallestNetWeight = RangedNumeric.Create(10m, null, null, null), TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(100m, null, null, null) } }
                    }
                }
            });

            await mediator.Send(new SetupRepeatabilityTestCommand { TestId = testId });

            Assert.Equal(10, (await mediator.Send(new GetRepeatabilityTestIndicationsQuery { TestId = testId })).Value.Readings.Count());
        }

        /// <summary>
        /// A specification's repeatability test with a blank title: the test is built from it and then refused as a
        /// validation error, since a test set up from a specification carries that specification's title.
        /// </summary>
        [Fact]
        public async Task A_repeatability_setup_with_a_blank_title_is_refused_as_invalid()
        {
            using var fixture = new EpFixture();
            var mediator = fixture.Container.Resolve<IMediator>();
            Assert.True((await mediator.Send(new CreateCertificateCommand
            {
                CreateCertificateData = new CreateCertificateCandidate { CertificateId = "TECH-009-121326-EP", CertificateCode = "EP", ServiceProvider = "SP", ServiceOrder = "SO-9", ArmDevice = CertificateJobTests.Balance() }
            })).IsSuccess);
            var testId = TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value;
            await mediator.Send(new SetTestMethodsCommand
            {
                Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteLinearity = true,
                RepeatabilityTests = new[]
                {
                    new RepeatabilityTestSetupDto
                    {
                        Id = testId.Id, Source = TestSource.Spec, Title = "",
                        Point = new RepeatabilityTestSetupPointDto { SmallestNetWeight = RangedNumeric.Create(500m, null, null, null), TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null) } }
                    }
                }
            });

            await Assert.ThrowsAsync<DomainValidationException>(() => mediator.Send(new SetupRepeatabilityTestCommand { TestId = testId }));
        }
    }
}
