using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Events.General;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Api;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Converters;
using PRIRONOR.Certificates.AWICC.SQLiteStorage.Models;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.ValueMap.EnumConverting;
using Xunit;

namespace AwiccApplication.Tests
{
    public class SqliteStorageTests
    {
        private sealed class FolderPathProvider : ICertificateStoragePathProvider
        {
            private readonly string _folder;
            public FolderPathProvider(string folder) => _folder = folder;
            public string GetStoragePath(string certificateCode) => _folder;
            public string GetStorageName(string contextName) => contextName;
        }

        private static WindsorContainer CreateContainer(string folder)
        {
            var container = new WindsorContainer();
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            container.Install(new MediatRInstaller(), new PRIRONOR.Certificates.AWICC.SQLiteStorage.Windsor.RootInstaller());
            container.Register(
                Component.For<IWindsorContainer>().Instance(container),
                Component.For<IMachineTimeProvider>().ImplementedBy<MachineTimeProvider>(),
                Component.For<IEnumConverter<TemperatureUnitsOfMeasure>>().Instance(TemperatureUnitsOfMeasureConverter.Instance),
                Component.For<ICertificateStoragePathProvider>().Instance(new FolderPathProvider(folder)));
            return container;
        }

        [Fact]
        public async Task ACertificateFileOpenedBeforeItExistsIsFlaggedForInitialization()
        {
            var folder = Path.Combine(Path.GetTempPath(), "awicc-sqlite-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var context = (ISqliteCertificateContext)CreateContainer(folder).Resolve<ICertificateContext>();

                await context.SetContext("C-8AW", "AWICC", CancellationToken.None, OnFileExistsBehavior.Open);

                Assert.True(context.DatabaseFileInfo.NeedsInitialization);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public async Task AnExistingCertificateFileIsOpenedOrReplacedOnlyWhenAsked()
        {
            var folder = Path.Combine(Path.GetTempPath(), "awicc-sqlite-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var file = Path.Combine(folder, "C-8AW.db");
                File.WriteAllText(file, "stored");
                var context = (ISqliteCertificateContext)CreateContainer(folder).Resolve<ICertificateContext>();

                await Assert.ThrowsAsync<ArgumentException>(() => context.SetContext("C-8AW", "AWICC", CancellationToken.None));

                await context.SetContext("C-8AW", "AWICC", CancellationToken.None, OnFileExistsBehavior.Open);
                Assert.False(context.DatabaseFileInfo.NeedsInitialization);
                Assert.True(File.Exists(file));

                await context.SetContext("C-8AW", "AWICC", CancellationToken.None, OnFileExistsBehavior.Overwrite);
                Assert.True(context.DatabaseFileInfo.NeedsInitialization);
                Assert.False(File.Exists(file));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
