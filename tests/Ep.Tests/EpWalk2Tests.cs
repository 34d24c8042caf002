using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.MicroKernel.Registration;
using EngineWalk;
using MediatR;
using NorreRo.Engine.Application.Commands;
using NorreRo.Engine.Integration;
using NorreRo.EP.Services;
using NorreRo.EP.Workflow;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;
using EpCertificate = PRIRONOR.Certificates.EP.Storage.Models.EpCertificate;

namespace Ep.Tests
{
    /// <summary>
    /// A new balance's certificate suspended and resumed by a new run of the program (a new container): what the
    /// technician typed before suspending comes back.
    /// </summary>
    public class EpWalk2Tests
    {
        private const string Id = "TECH-009-121326-EP";
        private const string Memo = "Balance on the left bench";

        /// <summary>
        /// The customer screen keeps the internal memo in the workflow's state (the module's memo store) and sends it to
        /// the certificate; the engine stores that state when the certificate is suspended. The next run restores the
        /// state and its resume screen loads the certificate, which shows the memo typed, not the device's last
        /// specification data's (none: the balance has no finished certificate).
        /// </summary>
        [Fact]
        public async Task A_memo_typed_before_suspending_is_the_resumed_certificate_s_memo()
        {
            var states = new StateFolder();
            var balance = CertificateJobTests.Balance();
            balance.Id = 43;
            balance.SerialNumber = "SN-9";
            string file;
            using (var first = new EpFixture())
            {
                var mediator = first.Container.Resolve<IMediator>();
                var state = new EpWorkflowState(Id, DeviceId.Create(43).Value);
                var hook = new WorkflowStateHook();
                hook.SetState(state);
                Assert.True((await mediator.Send(new CreateCertificateCommand
                {
                    CreateCertificateData = new CreateCertificateCandidate { CertificateId = Id, CertificateCode = "EP", ServiceProvider = "SP", ArmDevice = balance }
                })).IsSuccess);
                new MemoStoreService(hook).SetMemo(Memo);
                Assert.True((await mediator.Send(new SetInternalMemoCommand { Memo = new MemoCandidate { InternalMemo = Memo } })).IsSuccess);
                await new FileWorkflowStateStorageResolver<EpWorkflowState>(states).Store(state, CancellationToken.None);
                file = await first.Container.Resolve<IStorageRegistry>().GetRegisteredResolvers<EpCertificate>().Single().GetLocation(CancellationToken.None);
            }

            using var next = new EpFixture();
            // What EpModuleInstaller and the engine give the module: the memo store over the workflow's state.
            next.Container.Register(Component.For<IWorkflowStateHook>().ImplementedBy<WorkflowStateHook>(),
                Component.For<IMemoStoreService>().ImplementedBy<MemoStoreService>());
            next.Container.Resolve<IWorkflowStateHook>().SetState(await new FileWorkflowStateStorageResolver<EpWorkflowState>(states).TryRestore(CancellationToken.None));
            next.Container.Resolve<IStorageRegistry>().RegisterStorage(
                await next.Container.Resolve<IModelStorageResolverFactory>().CreateResolver<EpCertificate>(Id, "EP", file, CancellationToken.None));
            var nextMediator = next.Container.Resolve<IMediator>();
            Assert.True((await nextMediator.Send(new LoadCertificateCommand
            {
                ResumeCertificateData = new ResumeCertificateCandidate { CertificateId = Id, CertificateCode = "EP", CertificatePath = file, ArmDevice = balance }
            })).IsSuccess);

            Assert.Equal(Memo, (await nextMediator.Send(new GetCustomerInternalMemoQuery())).Value.Value);
        }
    }
}
