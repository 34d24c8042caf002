using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using EngineWalk;
using NorreRo.Engine.Application.Commands;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow;
using NorreRo.EP.Workflow;
using PRIRONOR.Certificates.EP.Application.TestDetails.Commands;
using PRIRONOR.Certificates.EP.Storage.Models.Audit;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Repositories;
using Xunit;
using EpCertificate = PRIRONOR.Certificates.EP.Storage.Models.EpCertificate;

namespace Ep.Tests
{
    /// <summary>
    /// A certificate resumed by a new run of the program as the engine's service resumes it: ModuleResumeFlow's request
    /// (the stored certificate's id, code and file) handed to the module's workflow factory, the resume screen's load,
    /// the workflow resumed.
    /// </summary>
    public class EpModuleResumeTests
    {
        /// <summary>
        /// A certificate stored by one run; the next run resumes it through the workflow factory and finishes it from the
        /// final screen: the screens it shows are written to the certificate's audit log beside its file (the resume
        /// registered the certificate's file only, so nothing done after a resume reached the log).
        /// </summary>
        [Fact]
        public async Task A_certificate_resumed_through_the_workflow_factory_goes_on_writing_its_audit_log()
        {
            string file;
            using (var first = new EpWalkTests())
            {
                await first.NewCertificate();
                file = await first._fixture.Container.Resolve<IStorageRegistry>().GetRegisteredResolvers<EpCertificate>().Single().GetLocation(CancellationToken.None);
            }

            using var next = new EpWalkTests();
            var container = next._fixture.Container;
            var proxies = new Castle.DynamicProxy.ProxyGenerator();
            var factory = new EpWorkflowFactory(proxies.CreateInterfaceProxyWithoutTarget<IWorkflowRuntime>(), proxies.CreateInterfaceProxyWithoutTarget<ICertificateIdFactory>(),
                new FileWorkflowStateStorageResolver<EpWorkflowState>(new StateFolder()), container.Resolve<IStorageRegistry>(),
                container.Resolve<IModelStorageResolverFactory>(), container.Resolve<ICertificateIdStorage>());
            var request = new ResumeCertificateRequest { ArmDevice = CertificateJobTests.Balance(), CertificateId = EpWalkTests.Id, CertificateCode = "EP", CertificatePath = file };
            // The service's resume (ResumeAndRunCertificate) restores the state first; its run of the workflow shows a WPF
            // message box on a failure, which does not load here, so the workflow is resumed as the runtime resumes it.
            var state = await (Task<EpWorkflowState>)typeof(EpWorkflowFactory).GetMethod("ResumeState", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(factory, new object[] { request, CancellationToken.None });
            var mediator = container.Resolve<MediatR.IMediator>();
            // The resume screen's load (043 ResumeViewModel).
            Assert.True((await mediator.Send(new LoadCertificateCommand
            {
                ResumeCertificateData = new ResumeCertificateCandidate { CertificateId = EpWalkTests.Id, CertificateCode = "EP", CertificatePath = file, ArmDevice = CertificateJobTests.Balance() }
            })).IsSuccess);
            container.Resolve<IWorkflowStateHook>().SetState(state);
            var window = new WizardWindow();
            var navigation = new Navigation();
            var run = next.Certificate(window, navigation).Resume(state, CancellationToken.None);
            await mediator.Send(new SkipAsLeftTestsCommand());
            await navigation.Next();
            Assert.Equal("FINALSCREEN", window.Current);
            await navigation.Hub.FinishWorkflow();
            Assert.Equal(WorkflowResult.Finished, await run);

            using var audit = File.OpenRead(Path.Combine(Path.GetDirectoryName(file), EpWalkTests.Id + "_Audit.xml"));
            var log = (AuditLog)new System.Xml.Serialization.XmlSerializer(typeof(AuditLog)).Deserialize(audit);
            Assert.Contains("Final Screen", log.Screens.Select(s => s.Screen));
        }
    }
}
