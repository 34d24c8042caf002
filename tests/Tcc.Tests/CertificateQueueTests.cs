using System.IO;
using System.Threading.Tasks;
using PRIRONOR.Certificates.TCC.Application.Certificate.Commands;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace Tcc.Tests
{
    /// <summary>
    /// A module certificate in the device registry's document queue: the resume flow (034's
    /// ModuleResumeFlow, a WPF window's host) resumes only a document whose status is Suspended.
    /// </summary>
    public class CertificateQueueTests
    {
        [Fact]
        public async Task A_suspended_certificate_is_queued_as_resumable_and_a_cancelled_one_is_not()
        {
            using var run = new TccFixture();
            File.WriteAllText(Path.Combine(run.DataFolder, "devices.xml"),
                "<Devices><Device><Id>42</Id><CustomerId>7</CustomerId><ModelName>EVA V1</ModelName><SerialNumber>SN-1</SerialNumber></Device></Devices>");
            await DirectConnectionJobTests.Create(run);
            var mediator = run.Container.Resolve<MediatR.IMediator>();
            var registry = new ArmServiceStandIn(new DataFolder(run.DataFolder));

            Assert.True((await mediator.Send(new SuspendCertificateCommand())).IsSuccess);
            var suspended = registry.GetServiceDocumentQueue(1);
            Assert.True((await mediator.Send(new CancelCertificateCommand())).IsSuccess);

            Assert.Equal((DirectConnectionJobTests.Id, "Suspended"), (suspended.DocumentId, suspended.Status));
            Assert.Equal("Canceled", registry.GetServiceDocumentQueue(1).Status);
        }
    }
}
