using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Castle.MicroKernel.Registration;
using Castle.Windsor;
using NorreRo.Engine.Installers;
using NorreRo.Engine.Integration;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace Startup.Tests
{
    public class WorkflowStateStorageTests
    {
        internal sealed class Folder : IWorkflowStateStoragePathProvider
        {
            public string Path { get; init; }
            public Task<string> GetStoragePath(CancellationToken cancellationToken) => Task.FromResult(Path);
        }

        private static IWorkflowStateStorageResolver<CertificateDeviceWorkflowState> Resolver(string folder)
        {
            var container = new WindsorContainer();
            container.AddFacility<Castle.Facilities.TypedFactory.TypedFactoryFacility>();
            container.Install(new EngineInstaller());
            container.Register(Component.For<IWorkflowStateStoragePathProvider>().Instance(new Folder { Path = folder }));
            return container.Resolve<IWorkflowStateStorageResolver<CertificateDeviceWorkflowState>>();
        }

        [Fact]
        public async Task StateIsStoredInTheModulesFolderRestoredAndDeleted()
        {
            var folder = Path.Combine(Directory.CreateTempSubdirectory().FullName, "ABC123");
            var resolver = Resolver(folder);

            await resolver.Store(new CertificateDeviceWorkflowState("C-1", DeviceId.Create(42).Value), default);
            var restored = await resolver.Restore(default);

            Assert.StartsWith(folder, resolver.Location);
            Assert.Equal("C-1", restored.CertificateId);
            Assert.Equal(42, restored.DeviceId.Value);

            await resolver.Delete(default);
            Assert.False(File.Exists(resolver.Location));
        }

        [Fact]
        public async Task TryFormsOnAMissingStateGiveNothingWhereThePlainFormsThrow()
        {
            var resolver = Resolver(Path.Combine(Directory.CreateTempSubdirectory().FullName, "none"));

            Assert.Null(await resolver.TryRestore(default));
            await resolver.TryDelete(default);
            await Assert.ThrowsAnyAsync<IOException>(() => resolver.Restore(default));
            await Assert.ThrowsAnyAsync<IOException>(() => resolver.Delete(default));
        }
    }
}
