using System.IO;
using System.Threading.Tasks;
using PRIRONOR.Certificates.TCC.Application.Certificate.Commands;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;

namespace Tcc.Tests
{
    /// <summary>
    /// A module certificate in the device registry's document queue: the resume flow (034's
    /// ModuleResumeFlow, a WPF window's host) resumes only a document whose status is Suspended, so a
    /// cancelled one is filed Canceled (the job test files a suspended then finished one).
    /// </summary>
    public class CertificateQueueTests
    {
        [Fact]
        public async Task A_cancelled_certificate_is_queued_as_not_resumable()
        {
            using var run = new TccFixture();
            File.WriteAllText(Path.Combine(run.DataFolder, "devices.xml"),
                "<Devices><Device><Id>42</Id><CustomerId>7</CustomerId><ModelName>EVA V1</ModelName><SerialNumber>SN-1</SerialNumber></Device></Devices>");
            await DirectConnectionJobTests.Create(run);
            var mediator = run.Container.Resolve<MediatR.IMediator>();
            var registry = new ArmServiceStandIn(new DataFolder(run.DataFolder));

            Assert.True((await mediator.Send(new CancelCertificateCommand())).IsSuccess);

            var queued = registry.GetServiceDocumentQueue(1);
            Assert.Equal((DirectConnectionJobTests.Id, "Canceled"), (queued.DocumentId, queued.Status));
        }
    }
}
