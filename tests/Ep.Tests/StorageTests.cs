using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.EP.Storage.Application.Certificate.Events;
using PRIRONOR.Certificates.EP.Storage.Application.Certificate.Events.Handlers;
using PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Dto;
using PRIRONOR.Certificates.EP.Storage.Extensions;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Enums;
using PlatformShape = PRIRONOR.Certificates.EP.Storage.Models.Common.PlatformShape;
using Position = PRIRONOR.Certificates.EP.Storage.Models.Common.Position;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Infrastructure.Impl;
using PRIRONOR.ISFS.Drawings.Contracts.Input;
using Xunit;

namespace Ep.Tests
{
    public class StorageTests
    {
        private sealed class FolderPathProvider : ICertificateStoragePathProvider
        {
            private readonly string _folder;
            public FolderPathProvider(string folder) => _folder = folder;
            public string GetStoragePath(string certificateCode) => _folder;
            public string GetStorageName(string contextName) => contextName;
        }

        private sealed class FileContextFactory : ICertificateContextFactory
        {
            private readonly string _folder;
            public FileContextFactory(string folder) => _folder = folder;
            public T CreateContext<T>() where T : ICertificateContext =>
                (T)(ICertificateContext)new FileCertificateContext(new FolderPathProvider(_folder), new XmlStorageExtension());
        }

        [Fact]
        public async Task StoredCertificateTakesTheEventsChangesAndLoadsBackFromItsFile()
        {
            var folder = Path.Combine(Path.GetTempPath(), "ep-storage-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var factory = new XmlModelStorageResolverFactory(new FileContextFactory(folder));
                var registry = new StorageRegistry();
                var resolver = await factory.CreateResolver("C-17EP", "EP",
                    new EpCertificate { CertificateId = "C-17EP", Code = "EP" }, CancellationToken.None);
                registry.RegisterStorage(resolver);

                await new CertificateOrderNumberSetNotificationHandler(registry)
                    .Handle(new CertificateOrderNumberSetEvent("SO-4711"), CancellationToken.None);

                var location = await resolver.GetLocation(CancellationToken.None);
                var reloaded = await factory.CreateResolver<EpCertificate>("C-17EP", "EP", location, CancellationToken.None);
                var certificate = await reloaded.Get(CancellationToken.None);

                Assert.Equal("C-17EP", certificate.CertificateId);
                Assert.Equal("SO-4711", certificate.OrderNo);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void PlatformShapesAndReceptorFrontsSurviveTheRoundTripToTheDrawingContracts()
        {
            foreach (var shape in new[] { PlatformShape.Rectangle, PlatformShape.Octangle, PlatformShape.Circle, PlatformShape.Hexangle, PlatformShape.Freeform })
                Assert.Equal(shape, shape.ToPlatter().ToPlatform());

            foreach (var position in new[] { Position.Back, Position.Left, Position.Right, Position.Front })
                Assert.Equal(position, position.ToFrontOfReceptor().ToPosition());

            Assert.Throws<NotSupportedException>(() => PlatterShape.Long.ToPlatform());
        }

        [Fact]
        public void TestSetupsAreTheSameWhenCertificateAndIdMatch()
        {
            var comparer = new TestSetupDtoEqualityComparer<EccentricityTestSetupDto>();
            var id = Guid.NewGuid();
            var setup = new EccentricityTestSetupDto { CertificateId = "C-1EP", Id = id, Source = TestSource.Spec };

            Assert.True(comparer.Equals(setup, new EccentricityTestSetupDto { CertificateId = "C-1EP", Id = id, Source = TestSource.Import }));
            Assert.False(comparer.Equals(setup, new EccentricityTestSetupDto { CertificateId = "C-2EP", Id = id }));
            Assert.False(comparer.Equals(setup, null));
            Assert.Equal(comparer.GetHashCode(setup), comparer.GetHashCode(new EccentricityTestSetupDto { CertificateId = "C-1EP", Id = id }));
        }
    }
}
