using System;
using System.Linq;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.DDD.Core.Domain.Exceptions;
using PRIRONOR.Certificates.EP.Application.Linearity.Commands;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.EP.Application.TestMethods.Commands;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.Linearity.Commands;
using PRIRONOR.Certificates.Shared.Domain.Certificate.Events;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace Ep.Tests
{
    /// <summary>
    /// A tare on the sensitivity point, and the device's next certificate that starts from the setups the first stored.
    /// </summary>
    public class EpSensitivityTareTests
    {
        /// <summary>
        /// A new 6 kg balance's sensitivity point sits at full capacity; a 200 g tare on it would take it past the
        /// capacity, which its load and its setup refuse, so the tare is refused too. The certificate is finished, and
        /// the next one's method selection accepts the sensitivity setup it stored.
        /// </summary>
        /// <summary> A new certificate with its repeatability (2000 g) finished and its linearity or sensitivity set up. </summary>
        internal static async Task Started(IMediator mediator, string id, bool linearity)
        {
            var repeatability = TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value;
            await EpResumeWalkTests.NewCertificate(mediator, id);
            await mediator.Send(new SetTestMethodsCommand
            {
                Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteLinearity = linearity, ExecuteSensitivity = !linearity,
                RepeatabilityTests = new[]
                {
                    new RepeatabilityTestSetupDto
                    {
                        Id = repeatability.Id, Source = TestSource.Spec, Title = "R1",
                        Point = new RepeatabilityTestSetupPointDto { SmallestNetWeight = RangedNumeric.Create(500m, null, null, null), TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null) } }
                    }
                }
            });
            await LinearitySetupTests.FinishRepeatability(mediator, repeatability);
            await mediator.Send(new SetupLinearityTestCommand { Stage = CertificateStage.AsFound });
        }

        [Fact]
        public async Task A_tare_past_capacity_on_the_sensitivity_point_is_refused_and_the_next_certificate_takes_the_stored_setup()
        {
            var data = new DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName);
            using (var first = EpResumeWalkTests.Run(data, "TECH-021-121326-PHARMA"))
            {
                var mediator = first._fixture.Container.Resolve<IMediator>();
                await Started(mediator, "TECH-021-121326-PHARMA", linearity: false);
                var sensitivity = (await mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Accuracy.Sensitivity.Id;
                var point = TestPointId.Create(sensitivity, 1).Value;

                await Assert.ThrowsAsync<DomainValidationException>(() => mediator.Send(new SetLinearityPointTareCommand { PointId = point, Tare = 200m }));
                await mediator.Publish(new CertificateFinishedEvent());
            }

            using var next = EpResumeWalkTests.Run(data, "TECH-022-121326-PHARMA");
            var nextMediator = next._fixture.Container.Resolve<IMediator>();
            await EpResumeWalkTests.NewCertificate(nextMediator, "TECH-022-121326-PHARMA");
            var setups = await nextMediator.Send(new GetTestSetupsQuery { Stage = CertificateStage.AsFound });
            await nextMediator.Send(new SetTestMethodsCommand
            {
                Stage = CertificateStage.AsFound, ExecuteRepeatability = true, ExecuteSensitivity = true,
                RepeatabilityTests = setups.Repeatability.AvailableTests.Select(t => t.Value).ToList(), SensitivityTest = Assert.Single(setups.Sensitivity.AvailableTests).Value
            });
        }
    }
}
