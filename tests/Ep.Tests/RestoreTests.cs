using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.Engine.Application.Commands;
using PRIRONOR.Certificates.EP.Domain;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.EP.Application.Repeatability.Commands;
using PRIRONOR.Certificates.EP.Application.TestMethods.Commands;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace Ep.Tests
{
    /// <summary>
    /// Resuming reads a certificate back from what the storage handlers keep (065's storage-to-domain mapper behind
    /// the restore service, the reverse of 021's mapping), also one suspended with a test whose load is not yet
    /// covered by weights.
    /// </summary>
    public class RestoreTests : IClassFixture<EpFixture>
    {
        private readonly EpFixture _fixture;

        public RestoreTests(EpFixture fixture) => _fixture = fixture;

        [Fact]
        public async Task A_certificate_suspended_with_a_started_test_whose_load_has_no_weights_is_restored()
        {
            var created = await _fixture.Container.Resolve<IMediator>().Send(new CreateCertificateCommand
            {
                CreateCertificateData = new CreateCertificateCandidate
                {
                    CertificateId = "TECH-002-121326-EP", CertificateCode = "EP", ServiceProvider = "SP", ServiceOrder = "SO-2",
                    ArmDevice = CertificateJobTests.Balance()
                }
            });
            Assert.True(created.IsSuccess);
            // The as-found tests chosen on the method selection, the repeatability test started: its load as proposed,
            // no weights chosen yet (the certificate suspended here).
            var repeatabilityId = TestId.Create(System.Guid.NewGuid(), CertificateStage.AsFound).Value;
            await _fixture.Container.Resolve<IMediator>().Send(new SetTestMethodsCommand
            {
                Stage = CertificateStage.AsFound, ExecuteEccentricity = true, ExecuteRepeatability = true, ExecuteLinearity = true,
                RepeatabilityTests = new[]
                {
                    new RepeatabilityTestSetupDto
                    {
                        Id = repeatabilityId.Id, Source = TestSource.Spec, Title = "R1",
                        Point = new RepeatabilityTestSetupPointDto { SmallestNetWeight = RangedNumeric.Create(500m, null, null, null), TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null) } }
                    }
                },
                EccentricityTest = new EccentricityTestSetupDto
                {
                    Id = System.Guid.NewGuid(), Source = TestSource.Spec, Shape = PlatformShape.Round, LoadReceptor = Position.Front,
                    Point = new EccentricityTestSetupPointDto { TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(2000m, null, null, null) } }
                }
            });
            await _fixture.Container.Resolve<IMediator>().Send(new SetupRepeatabilityTestCommand { TestId = repeatabilityId });

            var restored = await _fixture.Container.Resolve<ICertificateRestoreService<EpCertificateModel>>().Restore(CancellationToken.None);

            Assert.Equal("SP", restored.ServiceProvider);
            Assert.Equal("SO-2", restored.OrderNumber);
            Assert.Equal(42, restored.Device.DeviceId);
            Assert.Equal(6000m, restored.Device.Ranges.Single().Capacity.OriginalValue);
            Assert.Equal("Lab", restored.Customer.Names.Single());
            Assert.Equal("Town", restored.Customer.City);
            Assert.Equal(2000m, restored.Tests.AsFound.RepeatabilityTests.Values.Single().Point.TestLoad.TestLoadValue.OriginalValue);
        }
    }
}
