using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetStaticEccentricity;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.CreateSEOITest;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using Xunit;

namespace Awicc.Tests
{
    /// <summary> The static tests' screens over the certificate stored as in the storage tests. </summary>
    public sealed partial class CertificateStorageTests
    {
        private async Task<IMediator> NewCertificateWithMethods()
        {
            var mediator = _container.Resolve<IMediator>();
            await mediator.Send(new AddInitialCertificateDataCommand
            {
                ArmDeviceId = 42, CustomerId = "7", CertificateCode = "AWICC", CertificateId = "C-42", ServiceProvider = "SP-1"
            });
            Assert.True((await mediator.Send(new InitializeMethodSelectionCommand())).IsSuccess);
            return mediator;
        }

        [Fact]
        public async Task A_static_error_of_indication_test_takes_its_loads_from_the_shipped_series_up_to_the_capacity()
        {
            var mediator = await NewCertificateWithMethods();

            var created = await mediator.Send(new CreateSEOITestCommand(new StaticTestProgressStateDto("AsFound", 1, 1)));

            Assert.True(created.IsSuccess, Errors(created));
            var test = (await _container.Resolve<ISEOITestRepository>().GetAsync(StaticTestId.Create(CertificateStage.AsFound, 1, 1).Value, CancellationToken.None)).Value;
            // Five points spread over the 600 g conveyor (0, 150, 300, 450, 600 g), each the nearest series load, a tie going down.
            Assert.Equal(new[] { 0m, 100m, 300m, 400m, 600m }, test.Setup.TestLoadList.OrderBy(l => l.Position).Select(l => l.Value.RoundedValue));
        }

        [Fact]
        public async Task A_static_eccentricity_test_not_yet_performed_is_answered_as_not_found()
        {
            var mediator = await NewCertificateWithMethods();

            var read = await mediator.Send(new GetStaticEccentricityTestQuery(new StaticTestProgressStateDto("AsFound", 1, 1)));

            Assert.True(read.IsFailure);
        }
    }
}
