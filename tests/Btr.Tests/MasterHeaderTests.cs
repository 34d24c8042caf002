using NorreRo.BTR.Master.ViewModel;
using NorreRo.BTR.Workflow;
using NorreRo.Engine.Integration;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace Btr.Tests
{
    public class MasterHeaderTests
    {
        /// <summary>
        /// The BTR window's own header (BtrModuleInstaller's unnamed header model) shows the running certificate's id, and
        /// stays empty while no certificate workflow state is set.
        /// </summary>
        [Fact]
        public void The_master_header_shows_the_running_certificate_and_nothing_without_one()
        {
            using var fixture = new BtrFixture();
            var hook = new WorkflowStateHook();
            var header = new BtrCertificateHeaderViewModel(hook, fixture.Container.Resolve<IRequestCourier>());

            header.Initialize(default).GetAwaiter().GetResult();
            Assert.Null(header.Content);

            hook.SetState(new BtrWorkflowState("BTR-0815", DeviceId.Create(4712).Value));
            header.Initialize(default).GetAwaiter().GetResult();
            Assert.Equal("BTR-0815", Assert.IsType<BtrHeaderContentViewModel>(header.Content).CertificateId);
        }
    }
}
