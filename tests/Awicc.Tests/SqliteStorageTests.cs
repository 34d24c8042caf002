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
using Castle.Windsor.Installer;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Certificate.Queries;
using PRIRONOR.Certificates.AWICC.Application.Device.Events;
using PRIRONOR.Certificates.AWICC.Application.Device.Queries;
using PRIRONOR.Certificates.AWICC.Application.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Dtos.Device;
using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Commands;
using PRIRONOR.Certificates.AWICC.Application.DynamicTests.Article.Queries;
using PRIRONOR.Certificates.AWICC.Application.Events.General;
using PRIRONOR.Certificates.AWICC.Application.Tests.Queries;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.Certificates.DDD.Core.Infrastructure;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Commands;
using PRIRONOR.Certificates.Shared.Domain.WeightSetData.WeightSets;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;

namespace Awicc.Tests
{
    /// <summary>
    /// The older AWICC stack: 001's layers and 057's SQLite storage joined as their installers mean to be (001's
    /// assembly, whose repository decorators come first, then the storage's), over a certificate file in a temp folder.
    /// </summary>
    public sealed class SqliteStorageTests : IDisposable
    {
        private sealed class Folder : ICertificateStoragePathProvider
        {
            private readonly string _path;
            public Folder(string path) => _path = path;
            public string GetStoragePath(string certificateCode) => _path;
            public string GetStorageName(string contextName) => contextName;
        }

        /// <summary> The host's DSM utilities (a server here): the signed-in technician, whose certificate ids 001 accepts. </summary>
        private sealed class SignedInTechnician : PRIRONOR.Certificates.Common.Utils.IDsmUtilitiesWrapper
        {
            public SignedInTechnician(string folder) => LocalUserAppDataPath = folder;
            public string GetDsmUserName() => "TECH";
            public string GetUserAttributeFromDrm(string technicianNumber, string attributeName) => null;
            public string LocalUserAppDataPath { get; }
            public string LocalUserAppDataConfigPath => LocalUserAppDataPath;
            public string LocalUserAppDataSetupPath => LocalUserAppDataPath;
            public string LocalDataRootPath => LocalUserAppDataPath;
            public string ApplicationRootPath => LocalUserAppDataPath;
        }

        /// <summary> The running program (the host registers itself as the app). </summary>
        private sealed class App : IAppInfo
        {
            public string AppName => "NorreRo";
        }

        private const string CertificateId = "TECH-001-121426-AW";

        private readonly string _folder = Directory.CreateTempSubdirectory("awicc-sqlite").FullName;

        private WindsorContainer NewContainer()
        {
            var container = new WindsorContainer();
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            container.Register(
                Component.For<IWindsorContainer>().Instance(container),
                Component.For<ICertificateStoragePathProvider>().Instance(new Folder(_folder)),
                Component.For<PRIRONOR.Certificates.Common.Utils.IDsmUtilitiesWrapper>().Instance(new SignedInTechnician(_folder)),
                Component.For<IAppInfo>().Instance(new App()),
                Component.For<PRIRONOR.TD.Contracts.Counters.ICounterManager>().Instance(new PRIRONOR.TD.Contracts.Clients.StandIns.CounterServiceStandIn(new PRIRONOR.TD.Contracts.Clients.StandIns.DataFolder(_folder))));
            container.Install(FromAssembly.Containing<PRIRONOR.TypeMapping.Windsor.TypeMappingWindsorInstaller>());
            container.Install(FromAssembly.Containing<PRIRONOR.Certificates.Common.Windsor.Installers.WindsorInstaller>());
            container.Install(FromAssembly.Containing<PRIRONOR.Certificates.AWICC.Windsor.MainInstaller>());
            container.Install(FromAssembly.Containing<PRIRONOR.Certificates.AWICC.SQLiteStorage.Windsor.RootInstaller>());
            return container;
        }

        public void Dispose()
        {
            SQLiteConnection.ClearAllPools();
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// What 001's create handler does with a new certificate: sets the context (replacing an existing file), then
        /// publishes the device and the certificate and accepts the unit of work (the registry gives no maximum belt
        /// speed, which 001's device requires, so the handler cannot run and the device comes as the mapped DTO).
        /// </summary>
        private static async Task Create(IWindsorContainer container)
        {
            await container.Resolve<ICertificateContext>().SetContext(CertificateId, "AWICC", CancellationToken.None, OnFileExistsBehavior.ReplaceAndBackupExisting);
            var mediator = container.Resolve<IMediator>();
            using var uow = container.Resolve<IUoWManager>().CreateUnitOfWork();
            await mediator.Publish(new AwDeviceCreatedEvent
            {
                Device = new AwDeviceInfo
                {
                    DeviceId = 42, SerialNumber = "SN-42", ModelName = "C35", DeviceType = DeviceType.Scale, DeviceClass = "XIII_1",
                    Manufacturer = "Maker", AutomaticWeighingType = AutomaticWeighingType.Check, MaxBeltSpeed = 60,
                    UnitsOfMeasure = new DeviceUomInfo { Mass = MassUnitOfMeasure.Gram, Speed = SpeedUnitOfMeasure.MetersPerMinute, Length = LengthUnitOfMeasure.Millimeter },
                    Lanes = new[]
                    {
                        new LaneInfo
                        {
                            LaneNo = 1, ScaleWidth = 300, ScaleLength = 450, ExitPed = "2",
                            Conveyors = new[] { new ConveyorInfo { Ranges = new[] { new RangeInfo { Capacity = 600, DValue = 0.1m } } } }
                        }
                    }
                }
            });
            await mediator.Publish(new CertificateCreatedEvent
            {
                Awicc = new AwiccDto
                {
                    CertificateId = CertificateId, CertificateCode = "AWICC", ServiceProvider = "SP-1",
                    CertificateStages = CertificateStages.Both, Services = AwiccServices.DynamicCalibration
                }
            });
            await uow.AcceptChanges(CancellationToken.None);
        }

        [Fact]
        public async Task A_new_certificate_is_stored_in_its_sqlite_file_and_loads_back_through_the_awicc_queries()
        {
            var weight = WeightId.Create("WS-1", 200m, 1).Value;
            var article = Guid.NewGuid();
            using (var container = NewContainer())
            {
                await Create(container);
                var mediator = container.Resolve<IMediator>();
                await mediator.Send(new SetSelectedWeightSetsCommand { WeightSets = new SelectWeightSetsCandidate { WeightSets = new[] { new WeightSetDto { WeightSetNumber = "WS-1", IsPrimary = true, Class = WeightSetClass.F1, Type = PRIRONOR.Certificates.Common.Models.WeightSetType.OIML, WeightSystem = PRIRONOR.Certificates.Common.Models.WeightSystem.Metric, Items = new[] { new WeightSetItemDto { WeightId = weight, NominalInGrams = 200m, NominalUnitOfMeasure = MassUnitOfMeasure.Gram } } } } } });
                await mediator.Send(new AddDynamicTestArticleCommand { Id = article, ArticleId = "A-1", ArticleName = "Box", NominalMass = 200m });
                await mediator.Send(new CreateArticleCalibrationCommand { ArticleId = article, TargetConveyorId = new ConveyorId(1, 1) });
                await mediator.Send(new ModifyArticleCalibrationCommand { ArticleId = article, CorrectionFactor = 1m, PreWeight = 200m, TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(200m, null, null, null), UsedWeights = new[] { weight } }, StaticReading1 = 200m, StaticReading2 = 200m, DynamicReading1 = 201m, DynamicReading2 = 201m });
                await mediator.Send(new AcceptArticleCalibrationCommand { ArticleId = article });
                Assert.True((await mediator.Send(new GetTestsStatusQuery { Stage = CertificateStage.AsFound })).DynamicArticlesCalibrated);
                container.Resolve<PRIRONOR.Certificates.AWICC.SQLiteStorage.Api.IAWICCContextResolver>().Get().Dispose();
            }

            using var reopened = NewContainer();
            await reopened.Resolve<ICertificateContext>().SetContext(CertificateId, "AWICC", CancellationToken.None, OnFileExistsBehavior.Open);
            var device = await reopened.Resolve<IMediator>().Send(new GetAwiccDeviceQuery());

            Assert.Equal(("SN-42", "C35", AutomaticWeighingType.Check), (device.SerialNumber, device.ModelName, device.AutomaticWeighingType));
            Assert.Equal((MassUnitOfMeasure.Gram, SpeedUnitOfMeasure.MetersPerMinute), (device.UnitsOfMeasure.Mass, device.UnitsOfMeasure.Speed));
            var lane = Assert.Single(device.Lanes);
            Assert.Equal((300m, 450m, null, "2"), (lane.ScaleWidth, lane.ScaleLength, lane.EntryPed, lane.ExitPed));
            Assert.Equal(600m, Assert.Single(Assert.Single(lane.Conveyors).Ranges).Capacity);

            var services = await reopened.Resolve<IMediator>().Send(new GetAwiccServicesAndTolerancesQuery());
            Assert.Equal(AwiccServices.DynamicCalibration, services.Services);
            var status = await reopened.Resolve<IMediator>().Send(new GetTestsStatusQuery { Stage = CertificateStage.AsFound });
            Assert.Single(status.StaticLanesStatuses);
            Assert.True(status.DynamicArticlesCalibrated);
            // A Celsius certificate's temperature range on site goes up to 99 (178 is the Fahrenheit limit).
            var temperature = await reopened.Resolve<IMediator>().Send(new PRIRONOR.Certificates.Shared.Application.TemperatureInfo.Queries.GetDefaultTemperatureInfoQuery());
            Assert.Equal(99m, temperature.Value.TemperatureRangeOnSite.Value.Maximum);
            var calibration = Assert.Single((await reopened.Resolve<IMediator>().Send(new GetDynamicTestArticlesQuery())).Articles).Calibration;
            Assert.Equal((200m, weight), (calibration.TestLoad.TestLoad.RoundedValue, Assert.Single(calibration.TestLoad.UsedWeights)));
            var weightSets = await reopened.Resolve<IMediator>().Send(new PRIRONOR.Certificates.Shared.Application.WeightSets.Queries.GetSelectedWeightSetsQuery());
            Assert.True(Assert.Single(weightSets.Value.WeightSets.Value).IsPrimary);
        }

        [Fact]
        public async Task A_certificate_created_over_an_existing_file_keeps_that_file_as_a_backup()
        {
            var file = Path.Combine(_folder, CertificateId + ".db");
            File.WriteAllText(file, "earlier");
            using var container = NewContainer();
            var context = container.Resolve<PRIRONOR.Certificates.AWICC.SQLiteStorage.Api.ISqliteCertificateContext>();

            await context.SetContext(CertificateId, "AWICC", CancellationToken.None, OnFileExistsBehavior.ReplaceAndBackupExisting);

            Assert.False(File.Exists(file));
            Assert.Equal("earlier", File.ReadAllText(file + ".bak"));
            Assert.True(context.DatabaseFileInfo.NeedsInitialization);
        }
    }
}
