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
using System.Linq;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using MediatR;
using NorreRo.Common.Application.Installers;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Dto;
using PRIRONOR.Certificates.Shared.Application.Eccentricity.Events;
using PRIRONOR.Certificates.Shared.Services;
using PRIRONOR.Certificates.Shared.Types;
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

        private sealed class ReasonNames : IValueChangeReasonDescription
        {
            public string GetDescription(ValueChangeReason reason) => reason.ToString();
        }

        [Fact]
        public async Task EccentricityReadingsPublishedToTheStorageHandlersAreStoredAndLoadBack()
        {
            var folder = Path.Combine(Path.GetTempPath(), "ep-ecc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var container = new WindsorContainer();
                container.AddFacility<TypedFactoryFacility>();
                container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
                container.Install(new MediatRInstaller(), new ApplicationInstaller(), new PRIRONOR.Certificates.EP.Storage.Installers.RootInstaller());
                container.Register(
                    Component.For<IMachineTimeProvider>().ImplementedBy<MachineTimeProvider>(),
                    Component.For<IValueChangeReasonDescription>().Instance(new ReasonNames()),
                    Component.For<ICertificateContextFactory>().Instance(new FileContextFactory(folder)));

                var factory = container.Resolve<IModelStorageResolverFactory>();
                var storage = await factory.CreateResolver("C-3EP", "EP",
                    new EpCertificate
                    {
                        CertificateId = "C-3EP",
                        Code = "EP",
                        Tests = new TestsDetails { AsFound = new TestExecution { Eccentricity = new EccentricityTest { Point = new EccentricityTestPoint() } } }
                    }, CancellationToken.None);
                container.Resolve<IStorageRegistry>().RegisterStorage(storage);
                var mediator = container.Resolve<IMediator>();

                var pointId = TestPointId.Create(TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value, 1).Value;
                var reading = new EccentricityTestReadingDto
                {
                    ReadingId = TestReadingId.Create(pointId, 2).Value,
                    Indication = new RangedNumeric(200.02m, 2),
                    Deviation = Numeric.Create(0.02m),
                    Source = ValueSource.DirectConn
                };
                await mediator.Publish(new EccentricityTestReadingChangedEvent { PointId = pointId, CurrentReadings = new[] { reading }, Readings = Array.Empty<EccentricityTestReadingChangedDto>() });

                var reloaded = await factory.CreateResolver<EpCertificate>("C-3EP", "EP",
                    await storage.GetLocation(CancellationToken.None), CancellationToken.None);
                var stored = (await reloaded.Get(CancellationToken.None)).Tests.AsFound.Eccentricity;

                var storedReading = Assert.Single(stored.Point.Readings);
                Assert.Equal(2, storedReading.PlatterLoc);
                Assert.Equal(200.02m, storedReading.Indication.Value);
                Assert.Equal(PRIRONOR.Certificates.EP.Storage.Models.Common.ValueSource.DirectConn, storedReading.Indication.Source);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public async Task ARemovalForAReplacedEccentricityTestLeavesTheReadingsOfTheNewTest()
        {
            var folder = Path.Combine(Path.GetTempPath(), "ep-ecc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var container = new WindsorContainer();
                container.AddFacility<TypedFactoryFacility>();
                container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
                container.Install(new MediatRInstaller(), new ApplicationInstaller(), new PRIRONOR.Certificates.EP.Storage.Installers.RootInstaller());
                container.Register(
                    Component.For<IMachineTimeProvider>().ImplementedBy<MachineTimeProvider>(),
                    Component.For<IValueChangeReasonDescription>().Instance(new ReasonNames()),
                    Component.For<ICertificateContextFactory>().Instance(new FileContextFactory(folder)));
                var newTest = new EccentricityTest { TestId = Guid.NewGuid(), Point = new EccentricityTestPoint() };
                newTest.Point.Readings.Add(new EccentricityReading { Position = 1, PlatterLoc = 1 });
                newTest.Point.Readings.Add(new EccentricityReading { Position = 2, PlatterLoc = 2 });
                var storage = await container.Resolve<IModelStorageResolverFactory>().CreateResolver("C-4EP", "EP",
                    new EpCertificate { CertificateId = "C-4EP", Code = "EP", Tests = new TestsDetails { AsFound = new TestExecution { Eccentricity = newTest } } },
                    CancellationToken.None);
                container.Resolve<IStorageRegistry>().RegisterStorage(storage);

                // The removal was raised by the test this one replaced.
                var oldPoint = TestPointId.Create(TestId.Create(Guid.NewGuid(), CertificateStage.AsFound).Value, 1).Value;
                await container.Resolve<IMediator>().Publish(new EccentricityTestReadingRemovedEvent
                {
                    PointId = oldPoint,
                    Readings = new[] { new EccentricityTestReadingRemovedDto { ReadingId = TestReadingId.Create(oldPoint, 1).Value } },
                    CurrentReadings = Array.Empty<EccentricityTestReadingDto>()
                });

                var stored = (await storage.Get(CancellationToken.None)).Tests.AsFound.Eccentricity;
                Assert.Equal(new[] { 1, 2 }, stored.Point.Readings.Select(r => r.Position));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
