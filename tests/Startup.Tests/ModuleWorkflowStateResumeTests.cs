using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.Engine.Installers;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.Shared.Repositories;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Windsor.Installers;
using Xunit;

namespace Startup.Tests
{
    /// <summary>
    /// A module certificate's workflow state over the program's runs, each a new container joined as the program joins
    /// it: the engine's installer, the modules' shared installer (certificate ids and the current id) and the module's
    /// state folder, one per certificate code.
    /// </summary>
    public class ModuleWorkflowStateResumeTests
    {
        private static WindsorContainer Run(string folder)
        {
            var container = new WindsorContainer();
            container.AddFacility<Castle.Facilities.TypedFactory.TypedFactoryFacility>();
            container.Install(new EngineInstaller(), new SharedInstaller());
            container.Register(Component.For<IWorkflowStateStoragePathProvider>().Instance(new WorkflowStateStorageTests.Folder { Path = folder }));
            return container;
        }

        /// <summary>
        /// A new certificate suspended on its device: the id factory's decorator keeps the new id as the current one, the
        /// workflow's suspend stores its state.
        /// </summary>
        private static async Task Suspend(string folder, string id, int device)
        {
            using var run = Run(folder);
            run.Resolve<ICertificateIdStorage>().Store(id);
            await run.Resolve<IWorkflowStateStorageResolver<CertificateDeviceWorkflowState>>()
                .TryStore(new CertificateDeviceWorkflowState(id, DeviceId.Create(device).Value), CancellationToken.None);
        }

        /// <summary>
        /// Two certificates of one code suspended in turn; `resume` of the first, a new run,
        /// keeps the current id as EP's resume does and restores the first's state, its id and device (both shared one
        /// state file, so the first read the second's).
        /// </summary>
        [Fact]
        public async Task A_resumed_certificate_gets_its_own_workflow_state_when_another_of_its_code_was_suspended_after_it()
        {
            var folder = Path.Combine(Directory.CreateTempSubdirectory().FullName, "EP");
            await Suspend(folder, "TS-001-121626-EP", 7);
            await Suspend(folder, "TS-002-121626-EP", 8);

            using var resume = Run(folder);
            resume.Resolve<ICertificateIdStorage>().Store("TS-001-121626-EP");
            var restored = await resume.Resolve<IWorkflowStateStorageResolver<CertificateDeviceWorkflowState>>().TryRestore(CancellationToken.None);

            Assert.Equal(("TS-001-121626-EP", 7), (restored.CertificateId, restored.DeviceId.Value));
        }
    }
}
