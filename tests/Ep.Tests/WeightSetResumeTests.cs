using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using PRIRONOR.Certificates.EP.Application.TestMethods.Commands;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.EP.Application.Linearity.Commands;
using PRIRONOR.Certificates.EP.Application.Linearity.Queries;
using PRIRONOR.Certificates.EP.Application.TestDetails.Queries;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Commands;
using PRIRONOR.Certificates.Shared.Domain.WeightSetData.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace Ep.Tests
{
    /// <summary>
    /// The weight sets a certificate stored, read back when it is resumed (065's storage-to-domain mapper behind the
    /// restore service, the reverse of 021's mapping).
    /// </summary>
    public class WeightSetResumeTests
    {
        /// <summary>
        /// The technician's primary weight set (a 1 kg and a 2 kg piece) chosen and the repeatability test finished, the
        /// certificate resumed from its file: the linearity test set up then makes its 3000 g point of the primary set's
        /// two pieces (the weight selection takes single weights from the primary set only).
        /// </summary>
        [Fact]
        public async Task A_resumed_certificate_keeps_its_primary_weight_set_for_the_linearity_loads()
        {
            const string id = "TECH-062-121326-PHARMA";
            using var run = EpResumeWalkTests.Run(new DataFolder(System.IO.Directory.CreateTempSubdirectory("ep-data").FullName), id);
            var container = run._fixture.Container;
            var mediator = container.Resolve<IMediator>();
            var test = TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value;
            await EpResumeWalkTests.NewCertificate(mediator, id);
            await EccentricityScreenTests.SelectPrimarySet(mediator);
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

            await LinearitySetupTests.FinishRepeatability(mediator, test);
            await container.Resolve<ICertificateRestoreService<EpCertificateModel>>().Restore(CancellationToken.None);
            await mediator.Send(new SetupLinearityTestCommand { Stage = CertificateStage.AsFound });

            var linearity = (await mediator.Send(new GetCertificateTestOverviewQuery { Stage = CertificateStage.AsFound })).Accuracy.Linearity.Id;
            var point = (await mediator.Send(new GetLinearityIndicationsQuery { Id = linearity })).ElementAt(1).ReadingId.PointId;
            var load = (await mediator.Send(new NorreRo.Common.Application.TestLoad.Queries.GetLinearityTestLoadQuery(point))).Value.TestLoad;
            Assert.Equal(3000m, load.TestLoad.OriginalValue);
            Assert.Equal(new[] { 2000m, 1000m }, load.UsedWeights.Select(w => w.Nominal));
        }
    }
}
