using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Castle.Facilities.TypedFactory;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.Resolvers.SpecializedResolvers;
using Castle.Windsor;
using Castle.Windsor.Installer;
using MediatR;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Commands.CaptureTemperature;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Commands.SetTemperature;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Commands.UseUncapturedTemperature;
using PRIRONOR.Certificates.AWICC.Application.Context.AmbientTemperatures.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.AddInitialCertificateData;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ApplySpecData;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ResumeCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificationCompletion.Commands;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Commands;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Commands.PrepareSensitivityAdjusting;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Commands.SetSensitivityAdjustment;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.Conditions.Queries.GetSensitivityAdjustment;
using PRIRONOR.Certificates.AWICC.Domain.Context.Conditions.Aggregates;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.MID.Queries.GetMIDOptions;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetSkipAsFound;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetTemperature;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.CorrectionFactors.Commands.CreateCorrectionFactor;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Commands.CreateTest;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicEccentricity.Queries.GetDynamicEccentricity;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicRepeatability.Commands.CreateTest;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Commands.CreateTest;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicReproducibility.Queries.GetDynamicReproducibility;
using System.Collections.Generic;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Aggregate;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Services;
using PRIRONOR.Certificates.AWICC.Domain.Services;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateDynamicTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateArticleCertificateRemarks;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetArticleCertificateRemarks;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Queries.GetDynamicTestLoadDefinition;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetLegalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetTestMethods;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.AWICC.Domain.Context.Common.Repositories;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.CreateMethodSelectionsCertificateRemarks;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Queries.GetMathodSelectionCertificateRemarks;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Commands.Complete;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.PreventativeMaintenances.Queries.GetPreventativeMaintenance;
using PRIRONOR.Certificates.AWICC.Domain.Context.PreventativeMaintenances.Aggregates;
using PRIRONOR.Certificates.Shared.Repositories.Impl;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.CompleteTest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.PerformStaticRepeatability;
using PRIRONOR.Certificates.AWICC.Application.Installer;
using PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.CorrectionFactors.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using NorreRo.Common.Application.AdditionalEquipment.Commands.SetAdditionaEquipmentSet;
using NorreRo.Common.Application.AdditionalEquipment.Dtos;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Installer;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Infrastructure.Installer;
using PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.SpecData;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.DDD.Core.Domain.Validation;
using PRIRONOR.Certificates.DDD.Core.Windsor.Installers;
using PRIRONOR.Certificates.Shared.Application.Customer.Commands;
using PRIRONOR.Certificates.Shared.Application.Customer.Queries;
using PRIRONOR.Certificates.Shared.Domain.Customer.Candidates;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.Certificates.Shared.Windsor.Installers;
using PRIRONOR.Certificates.Common.Models.FsmSettings;
using PRIRONOR.TD.Contracts.Clients;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;

namespace Awicc.Tests
{
    /// <summary>
    /// A new certificate created through the AWICC layers as the module installer joins them (DDD core, shared,
    /// application, infrastructure, domain), stored in its certificate file and read back.
    /// </summary>
    public sealed partial class CertificateStorageTests : IDisposable
    {
        /// <summary> The module's storage folder (the module names it under the user's data folder). </summary>
        private sealed class Folder : ICertificateStoragePathProvider
        {
            private readonly string _path;
            public Folder(string path) => _path = path;
            public string GetStoragePath(string certificateCode) => _path;
            public string GetStorageName(string contextName) => contextName;
        }

        /// <summary> The host's DSM utilities and the user's project and report settings (read through the host's
        /// service locator), left at their defaults; the program's folder (with its lookup files) is the test's. </summary>
        private sealed class Defaults : Castle.DynamicProxy.IInterceptor
        {
            public void Intercept(Castle.DynamicProxy.IInvocation invocation) => invocation.ReturnValue =
                invocation.Method.Name == "get_ApplicationRootPath" ? AppContext.BaseDirectory
                : invocation.Method.ReturnType.IsValueType ? Activator.CreateInstance(invocation.Method.ReturnType) : null;
        }

        private readonly string _folder = Directory.CreateTempSubdirectory("awicc").FullName;
        private readonly WindsorContainer _container;

        public CertificateStorageTests()
        {
            _container = NewContainer();
            var data = new DataFolder(_folder);

            data.WriteList("customers.xml", "Customers", new[] { new Customer { Id = 7, Name = "Dairy Ltd", City = "Leeds" } });
            data.WriteList("devices.xml", "Devices", new[]
            {
                new Device { Id = 42, CustomerId = 7, ModelType = "Checkweigher", ModelName = "C35", SerialNumber = "SN-42" }
            });
            Directory.CreateDirectory(Path.Combine(_folder, "automaticWeighing"));
            using var file = File.Create(Path.Combine(_folder, "automaticWeighing", "42.xml"));
            new XmlSerializer(typeof(AutomaticWeighing.Device)).Serialize(file, new AutomaticWeighing.Device
            {
                AutomaticWeighingType = AutomaticWeighingType.Check, Class = "XIII_1",
                MassUnitOfMeasure = MassUnitOfMeasure.Gram, SpeedUnitOfMeasure = SpeedUnitOfMeasure.MetersPerMinute, LengthUnitOfMeasure = LengthUnitOfMeasure.Millimeter,
                Conveyors = new[]
                {
                    new AutomaticWeighing.Conveyor { Number = 1, Ranges = new[] { new AutomaticWeighing.Range { Number = 1, Capacity = 600, DValue = 0.1m } } }
                },
                Lanes = new[] { new AutomaticWeighing.Lane { Number = 1 } }
            });
        }

        /// <summary> The module's layers joined as its installers join them, over the test's data folder, with the
        /// service locator pointed at them as the host does. </summary>
        private WindsorContainer NewContainer()
        {
            var container = new WindsorContainer();
            var data = new DataFolder(_folder);
            var proxies = new Castle.DynamicProxy.ProxyGenerator();
            var store = Directory.CreateDirectory(Path.Combine(_folder, "certificates")).FullName;
            container.AddFacility<TypedFactoryFacility>();
            container.Kernel.Resolver.AddSubResolver(new CollectionResolver(container.Kernel, true));
            container.Register(
                Component.For<IWindsorContainer>().Instance(container),
                Component.For<Castle.Core.Logging.ILogger>().Instance(Castle.Core.Logging.NullLogger.Instance),
                Component.For<IServiceClientFactory<IArmService>>().Instance(new ArmServiceStandInClientFactory(data)),
                Component.For<IArmService>().UsingFactoryMethod(k => k.Resolve<IServiceClientFactory<IArmService>>().CreateClient()).LifestyleTransient(),
                Component.For<IServiceClientFactory<IDeviceService>>().Instance(new DeviceOfNewCertificateTests.DeviceServiceFactory(data)),
                Component.For<IDsmUtilitiesWrapper>().Instance(proxies.CreateInterfaceProxyWithoutTarget<IDsmUtilitiesWrapper>(new Defaults())),
                Component.For<IAwiccProjectSettings>().Instance(proxies.CreateInterfaceProxyWithoutTarget<IAwiccProjectSettings>(new Defaults())),
                Component.For<IServiceProviderReportSettings>().Instance(proxies.CreateInterfaceProxyWithoutTarget<IServiceProviderReportSettings>(new Defaults())),
                Component.For<MiracalVersion>().Instance(new MiracalVersion(FileVersionInfo.GetVersionInfo(typeof(CertificateStorageTests).Assembly.Location))),
                Component.For<ICertificateStoragePathProvider>().Instance(new Folder(store)));
            container.Install(FromAssembly.Containing<PRIRONOR.TypeMapping.Windsor.TypeMappingWindsorInstaller>());
            container.Install(FromAssembly.Containing<PRIRONOR.Certificates.Common.Windsor.Installers.WindsorInstaller>());
            container.Install(FromAssembly.Containing<RootInstaller>());
            container.Install(FromAssembly.Containing<SharedInstaller>());
            container.Install(FromAssembly.Containing<ApplicationInstaller>());
            container.Install(FromAssembly.Containing<InfrastructureInstaller>());
            container.Install(FromAssembly.Containing<DomainInstaller>());
            NorreRo.Core.WindsorServiceLocator.Setup(container);
            return container;
        }

        public void Dispose()
        {
            _container.Dispose();
            // The repositories write the certificate file in the background: a write may still be
            // finishing when the test ends.
            for (var attempt = 0; ; attempt++)
            {
                try { Directory.Delete(_folder, true); return; }
                catch (IOException) when (attempt < 20) { Thread.Sleep(100); }
            }
        }

        [Fact]
        public async Task A_new_certificate_is_stored_in_its_file_and_read_back()
        {
            var created = await _container.Resolve<IMediator>().Send(new AddInitialCertificateDataCommand
            {
                ArmDeviceId = 42, CustomerId = "7", CertificateCode = "AWICC", CertificateId = "C-42", ServiceProvider = "SP-1"
            });

            Assert.True(created.IsSuccess, created.IsFailure ? string.Join("; ", created.Error.ToErrors().Select(e => e.ErrorCode + " " + e.ErrorMessage)) : null);
            Assert.NotEmpty(Directory.GetFiles(Path.Combine(_folder, "certificates")));
            var stored = (await _container.Resolve<ICertificateReadModelRepository>().GetCertificateReadModel(CancellationToken.None)).Value;
            Assert.Equal(("C-42", "AWICC", "SP-1"), (stored.Id, stored.CertificateCode, stored.ServiceProvider));
            Assert.Equal(("SN-42", "C35"), (stored.Device.SerialNumber, stored.Device.ModelName));

            // What the customer screen saves; the certificate is then resumed from its file in a new session.
            var contact = await _container.Resolve<IMediator>().Send(new SetCustomerContactCommand
            {
                Contact = new CustomerContactCandidate { Name = "Jo Hart", Email = "jo@dairy.example", Phone = "0113 496 0000" }
            });
            Assert.True(contact.IsSuccess, Errors(contact));
            var file = Path.Combine(_folder, "certificates", "C-42.json");
            for (var wait = 0; wait < 50 && !File.ReadAllText(file).Contains("jo@dairy.example"); wait++) await Task.Delay(100);
            using var next = NewContainer();
            Assert.True((await next.Resolve<IMediator>().Send(new ResumeCertificateCommand("C-42", file, "AWICC"))).IsSuccess);
            var read = await next.Resolve<IMediator>().Send(new GetCustomerContactQuery());
            Assert.True(read.IsSuccess, Errors(read));
            Assert.Equal(("Jo Hart", "jo@dairy.example"), (read.Value.Name.Value, read.Value.Email.Value));
            var settings = (await next.Resolve<ICertificateReadModelRepository>().GetDeviceSettingsReadModel(CancellationToken.None)).Value;
            Assert.Equal(("Millimeter", "mm"), (settings.DimensionUnitOfMeasure.Name, settings.DimensionUnitOfMeasure.DisplayName));
        }

        [Fact]
        public async Task A_method_selection_is_stored_with_the_certificate_and_read_through_its_read_models()
        {
            await _container.Resolve<IMediator>().Send(new AddInitialCertificateDataCommand
            {
                ArmDeviceId = 42, CustomerId = "7", CertificateCode = "AWICC", CertificateId = "C-42", ServiceProvider = "SP-1"
            });
            var device = (await _container.Resolve<ICertificateRepository>().GetAsync(CancellationToken.None)).Value.Device;
            var methods = MethodSelectionEssence.Create(DeviceDescriptor.Create(device.AutomaticWeighingType, device.NumberOfLanes, device.Conveyors));
            methods.SetMID(true);
            Assert.True((await _container.Resolve<IMethodSelectionRepository>().AddOrUpdateAsync(methods, CancellationToken.None, true, true)).IsSuccess);

            var repository = _container.Resolve<IMethodSelectionReadModelRepository>();
            Assert.True((await repository.GetReadModelAsync()).Services.MID);
            Assert.Equal(1, (await repository.GetTestMethodsReadModelAsync(CancellationToken.None)).ConveyorTestLoad);
            var file = Directory.GetFiles(Path.Combine(_folder, "certificates"), "C-42.json").Single();
            for (var wait = 0; wait < 50 && !File.ReadAllText(file).Contains("\"MID\":true"); wait++) await Task.Delay(100);
            Assert.Contains("\"MID\":true", File.ReadAllText(file));
        }

        [Fact]
        public async Task A_static_repeatability_test_records_its_readings_and_its_result_is_read_back_from_the_store()
        {
            var mediator = _container.Resolve<IMediator>();
            await mediator.Send(new AddInitialCertificateDataCommand
            {
                ArmDeviceId = 42, CustomerId = "7", CertificateCode = "AWICC", CertificateId = "C-42", ServiceProvider = "SP-1"
            });
            var state = new StaticTestProgressStateDto("AsFound", 1, 1);
            Assert.True((await mediator.Send(new InitializeMethodSelectionCommand())).IsSuccess);
            var performed = await mediator.Send(new PerformStaticRepeatabilityCommand(state, 1));
            Assert.True(performed.IsSuccess, Errors(performed));

            var id = StaticRepeatabilityTestId.Create(CertificateStage.AsFound, 1, 1, 1).Value;
            var test = (await _container.Resolve<IStaticRepeatabilityRepository>().GetAsync(id, CancellationToken.None)).Value;
            var load = test.Setup.TestLoad.Value.RoundedValue;
            foreach (var (indication, i) in test.Execution.Indications.Select((x, i) => (x, i)))
            {
                var confirmed = await mediator.Send(new ConfirmStaticRepeatabilityTestIndicationCommand(state, 1, indication.Id.Id, load + (i % 2) * 0.2m));
                Assert.True(confirmed.IsSuccess, Errors(confirmed));
            }
            Assert.True((await mediator.Send(new CompleteStaticRepeatabilityCommand(state, 1))).IsSuccess);

            var stored = (await _container.Resolve<IStaticRepeatabilityRepository>().GetAsync(id, CancellationToken.None)).Value;
            Assert.True(stored.IsCompleted);
            Assert.All(stored.Execution.Indications, x => Assert.True(x.Confirmed));
            Assert.Equal(0.2m, stored.Results.Range);
        }

        [Fact]
        public async Task Skipping_as_found_removes_the_stored_correction_factors()
        {
            var mediator = _container.Resolve<IMediator>();
            await mediator.Send(new AddInitialCertificateDataCommand
            {
                ArmDeviceId = 42, CustomerId = "7", CertificateCode = "AWICC", CertificateId = "C-42", ServiceProvider = "SP-1"
            });
            var created = await mediator.Send(new CreateCorrectionFactorCommand(new CreateCorrectionFactorDto(1, 1), "AsFound"));
            Assert.True(created.IsSuccess, Errors(created));
            var factors = _container.Resolve<ICorrectionFactorRepository>();
            Assert.Single((await factors.GetAllAsync(CancellationToken.None)).Value);

            var skipped = await mediator.Send(new SetSkipAsFoundCommand(true));

            Assert.True(skipped.IsSuccess, Errors(skipped));
            Assert.True((await _container.Resolve<ICertificateReadModelRepository>().GetSkipAsFound(CancellationToken.None)).Value);
            Assert.Empty((await factors.GetAllAsync(CancellationToken.None)).Value);
        }

        [Fact]
        public async Task A_confirmed_temperature_marks_the_ambient_thermometer_in_use()
        {
            var mediator = _container.Resolve<IMediator>();
            await mediator.Send(new AddInitialCertificateDataCommand
            {
                ArmDeviceId = 42, CustomerId = "7", CertificateCode = "AWICC", CertificateId = "C-42", ServiceProvider = "SP-1"
            });
            var thermometer = new EquipmentDto { Id = 5, EquipmentNumber = "T-5", Type = PRIRONOR.Certificates.Common.Models.EquipmentType.AmbientThermometer };
            var set = await mediator.Send(new SetAdditionalEquipmentSetCommand(new AdditionalEquipmentSetDto { EquipmentSet = new[] { thermometer } }));
            Assert.True(set.IsSuccess, Errors(set));
            Assert.True((await mediator.Send(new SetTemperatureRangeCommand(new TemperatureRangeDto { TemperatureUnitOfMeasure = "°C" }))).IsSuccess);
            Assert.True((await mediator.Send(new UseUncapturedTemperatureCommand())).IsSuccess);
            var temperature = new TemperatureDto { Degrees = 20.5m, UnitOfMeasure = "°C" };
            Assert.True((await mediator.Send(new SetTemperatureCommand(temperature))).IsSuccess);
            Assert.True((await mediator.Send(new CaptureTemperatureCommand(temperature))).IsSuccess);

            var captured = await mediator.Send(new CaptureTemperatureCommand(temperature));

            Assert.True(captured.IsSuccess, Errors(captured));
            var equipment = (await _container.Resolve<IAdditionalEquipmentSetRepository>().GetAsync(CancellationToken.None)).Value;
            Assert.True(equipment.EquipmentSet.Single().IsInUse);
        }

        [Fact]
        public async Task A_completed_maintenance_checklist_is_loaded_back_from_the_certificate_file()
        {
            var mediator = _container.Resolve<IMediator>();
            await mediator.Send(new AddInitialCertificateDataCommand
            {
                ArmDeviceId = 42, CustomerId = "7", CertificateCode = "AWICC", CertificateId = "C-42", ServiceProvider = "SP-1"
            });
            var completed = await mediator.Send(new CompletePreventativeMaintenanceCommand(new PreventativeMaintenanceDto
            {
                Safety = new SafetyDto { EmergencyStop = "Pass with Adjustments", Controls = "Pass" },
                Recommendations = new RecommendationsDto { CareContract = "Standard care", SystemUpgrade = "Yes" }
            }));
            Assert.True(completed.IsSuccess, Errors(completed));
            var file = Path.Combine(_folder, "certificates", "C-42.json");
            for (var wait = 0; wait < 50 && !File.ReadAllText(file).Contains("Standard care"); wait++) await Task.Delay(100);
            await _container.Resolve<IDataRepositoryCache<PreventativeMaintenance>>().RemoveAsync(CancellationToken.None);

            var read = await mediator.Send(new GetPreventativeMaintenanceQuery());

            Assert.Equal(("Pass with Adjustments", "Standard care", "Yes"), (read.Safety.EmergencyStop, read.Recommendations.CareContract, read.Recommendations.SystemUpgrade));
        }

        [Fact]
        public async Task Saving_the_weight_sets_keeps_the_stored_additional_equipment()
        {
            var mediator = _container.Resolve<IMediator>();
            await mediator.Send(new AddInitialCertificateDataCommand
            {
                ArmDeviceId = 42, CustomerId = "7", CertificateCode = "AWICC", CertificateId = "C-42", ServiceProvider = "SP-1"
            });
            var candidate = _container.Resolve<PRIRONOR.TypeMapping.ITypeMapper>().Map<AdditionalEquipmentSetDto, AdditionalEquipmentSetCandidate>(new AdditionalEquipmentSetDto
            {
                EquipmentSet = new[] { new EquipmentDto { Id = 5, EquipmentNumber = "T-5", Type = PRIRONOR.Certificates.Common.Models.EquipmentType.AmbientThermometer } }
            });
            await _container.Resolve<IAdditionalEquipmentSetRepository>().AddOrUpdateAsync(AdditionalEquipmentSet.Create(candidate).Value, CancellationToken.None, true, true);

            await _container.Resolve<ITestEquipmentRepository>().AddOrUpdateAsync(TestEquipment.Create(new TestEquipmentCandidate { Id = 42 }).Value, CancellationToken.None, true, true);

            Assert.Contains("\"EquipmentNumber\":\"T-5\"", File.ReadAllText(Path.Combine(_folder, "certificates", "C-42.json")));
        }

        [Fact]
        public async Task A_test_load_weight_is_found_by_its_set_and_number_among_the_stored_weight_sets()
        {
            await _container.Resolve<IMediator>().Send(new AddInitialCertificateDataCommand
            {
                ArmDeviceId = 42, CustomerId = "7", CertificateCode = "AWICC", CertificateId = "C-42", ServiceProvider = "SP-1"
            });
            WeightSetItemCandidate Weight(int number, decimal nominal) => new() { Number = number, Nominal = nominal, MassUnitOfMeasure = "g" };
            var set = new WeightSetCandidate { Number = "WS-1", Type = "OIML", Class = "F1", WeightSystem = "Metric", Items = new[] { Weight(1, 200), Weight(2, 200), Weight(3, 500) } };
            var equipment = TestEquipment.Create(new TestEquipmentCandidate { Id = 42, WeightSetsEquipment = new WeightSetsEquipmentCandidate { WeightSets = new[] { set } } });
            Assert.True(equipment.IsSuccess, Errors(equipment));
            await _container.Resolve<ITestEquipmentRepository>().AddOrUpdateAsync(equipment.Value, CancellationToken.None);

            var weights = await _container.Resolve<IWeightSetItemRepository>().GetWeightSetItemsAsync(
                new[] { WeightId.Create("WS-1", 200, 2).Value, WeightId.Create("WS-2", 500, 3).Value }, CancellationToken.None);

            Assert.Equal(("WS-1", 2, 200m), (weights.Single().WeightSetNumber, weights.Single().Number, weights.Single().Nominal));
        }

        [Fact]
        public async Task The_additional_equipment_left_by_the_last_certificate_is_read_from_the_spec_data()
        {
            var last = PRIRONOR.Certificates.Common.Models.SpecificationData.Load<AwiccSpecData>(42, "AWICC");
            last.AdditionalEquipment = new AdditionalEquipmentSetSpecData();
            last.AdditionalEquipment.EquipmentSet.Add(new AdditionalEquipmentSpecData { Id = 5, EquipmentNumber = "T-5", EquipmentType = "AmbientThermometer" });
            last.Save();
            await _container.Resolve<IMediator>().Send(new AddInitialCertificateDataCommand
            {
                ArmDeviceId = 42, CustomerId = "7", CertificateCode = "AWICC", CertificateId = "C-42", ServiceProvider = "SP-1"
            });

            var equipment = await _container.Resolve<IAwiccSpecDataService>().GetAdditionalEquipmentAsync(CancellationToken.None);

            Assert.Equal(("T-5", "AmbientThermometer"), (equipment.EquipmentSet.Single().EquipmentNumber, equipment.EquipmentSet.Single().EquipmentType));
        }

        [Fact]
        public async Task Certificate_remarks_saved_on_the_method_selection_are_read_back()
        {
            var mediator = _container.Resolve<IMediator>();
            await mediator.Send(new AddInitialCertificateDataCommand
            {
                ArmDeviceId = 42, CustomerId = "7", CertificateCode = "AWICC", CertificateId = "C-42", ServiceProvider = "SP-1"
            });
            Assert.True((await mediator.Send(new InitializeMethodSelectionCommand())).IsSuccess);

            var saved = await mediator.Send(new CreateMethodSelectionsCertificateRemarksCommand(new MethodSelectionCertificateRemarksDto
            {
                EccentricityTestReason = "PhysicalGuides", ReproducibilityTestReason = "Other", ReproducibilityTestReasonExplanation = "One product only",
                NotAllConveyorsSelectedReason = "ConveyorsInaccessible"
            }));

            Assert.True(saved.IsSuccess, Errors(saved));
            var file = Path.Combine(_folder, "certificates", "C-42.json");
            for (var wait = 0; wait < 50 && !File.ReadAllText(file).Contains("One product only"); wait++) await Task.Delay(100);
            await _container.Resolve<IDataRepositoryCache<MethodSelectionCertificateRemarks>>().RemoveAsync(CancellationToken.None);
            var read = await mediator.Send(new GetMethodSelectionCertificateRemarksQuery());
            Assert.True(read.IsSuccess, Errors(read));
            Assert.Equal(("PhysicalGuides", "Other", "One product only"),
                (read.Value.EccentricityTestReason, read.Value.ReproducibilityTestReason, read.Value.ReproducibilityTestReasonExplanation));
        }

        [Fact]
        public async Task A_dynamic_reproducibility_test_is_set_up_from_the_package_and_the_method_selection()
        {
            var mediator = await WithPackage();
            var tolerances = await mediator.Send(new SetLegalServicesCommand(new LegalServicesDto(false, false),
                new TolerancesToApplyDto(false, false, false, false, true, false), false));
            Assert.True(tolerances.IsSuccess, Errors(tolerances));
            var id = new CertificateTestIdDto { Stage = "AsFound", ArticleId = "P-1", LaneNumber = 1, ConveyorNumber = 1 };

            var created = await mediator.Send(new CreateTestCommand { TestId = id });

            Assert.True(created.IsSuccess, Errors(created));
            var read = await mediator.Send(new GetDynamicReproducibilityQuery(id));
            Assert.True(read.IsSuccess, Errors(read));
            var setup = read.Value.Setup;
            Assert.Equal(("Soup", 250m, 262m, 12m, 40m), (setup.ArticleName, setup.ReferenceNetWeight, setup.ReferenceGrossWeight, setup.TareWeight, setup.ConfiguredBeltSpeed));
            Assert.Equal(("NistAcceptance", "Checkweigher", true, true), (setup.AwiccStandardTolerance, setup.AutomaticWeighingType, setup.UseNominalNetWeight, setup.IsManualEntry));
        }

        [Fact]
        public async Task A_dynamic_eccentricity_test_is_set_up_after_the_packages_repeatability_test()
        {
            var mediator = await WithPackage();
            Assert.True((await mediator.Send(new SetLegalServicesCommand(new LegalServicesDto(false, false),
                new TolerancesToApplyDto(false, true, false, false, false, false), false))).IsSuccess);
            var repeatability = await mediator.Send(new CreateDynamicRepeatabilityTestCommand(
                new CertificateTestIdDto { Stage = "AsFound", ArticleId = "P-1", LaneNumber = 1, ConveyorNumber = 1 }));
            Assert.True(repeatability.IsSuccess, Errors(repeatability));

            var created = await mediator.Send(new CreateDynamicEccentricityTestCommand("AsFound", "P-1", 1, 1));

            Assert.True(created.IsSuccess, Errors(created));
            var read = await mediator.Send(new GetDynamicEccentricityTestQuery("P-1", 1, 1, "AsFound"));
            Assert.True(read.IsSuccess, Errors(read));
            var setup = read.Value.Dto.Setup;
            Assert.Equal(("Soup", 250m, 262m, "CustomTolerance", 1.01m), (setup.ArticleName, setup.ReferenceNetWeight, setup.ReferenceGrossWeight, setup.AwiccStandardTolerance, setup.CurrentCorrectionFactor));
        }

        [Fact]
        public async Task The_setup_takes_the_correction_factor_stored_for_the_stage_else_the_packages_own()
        {
            var mediator = await WithPackage();
            var setups = _container.Resolve<IDynamicTestInitialSetupDataReadModelRepository>();
            Assert.Equal(1.01m, (await setups.GetInitialSetupData("AsFound", "P-1", 1, 1, "DRPR", CancellationToken.None)).CurrentCorrectionFactor);

            Assert.True((await mediator.Send(new CreateCorrectionFactorCommand(new CreateCorrectionFactorDto(1, 1), "AsFound"))).IsSuccess);

            Assert.Equal(1m, (await setups.GetInitialSetupData("AsFound", "P-1", 1, 1, "DRPR", CancellationToken.None)).CurrentCorrectionFactor);
            Assert.Equal(1.01m, (await setups.GetInitialSetupData("AsLeft", "P-1", 1, 1, "DRPR", CancellationToken.None)).CurrentCorrectionFactor);
        }

        [Fact]
        public async Task Indications_collected_over_LMDC_are_not_typed_in()
        {
            var mediator = await WithPackage();

            var set = await mediator.Send(new SetTestMethodsCommand(new TestMethodsDto("LMDC", false, 1, 1)));

            Assert.True(set.IsSuccess, Errors(set));
            var setup = await _container.Resolve<IDynamicTestInitialSetupDataReadModelRepository>().GetInitialSetupData("AsFound", "P-1", 1, 1, "DREP", CancellationToken.None);
            Assert.Equal((false, true, false), (setup.IsManualEntry, setup.IsLMDCEntry, setup.IsUSBEntry));
        }

        [Fact]
        public async Task The_setup_tells_a_tolerance_other_than_the_last_certificates()
        {
            var last = PRIRONOR.Certificates.Common.Models.SpecificationData.Load<AwiccSpecData>(42, "AWICC");
            last.MethodSelection = new MethodSelectionSpecData
            {
                Services = new ServicesToPerformSpecData { DynamicCalibration = true }, Tolerances = new TolerancesToApplySpecData { CustomTolerance = true },
                TestMethods = new TestMethodsSpecData { IndicationCollectMethod = "Manual", LaneTestLoad = 1, ConveyorTestLoad = 1 }
            };
            last.Save();
            var mediator = await WithPackage();
            var setups = _container.Resolve<IDynamicTestInitialSetupDataReadModelRepository>();
            Assert.False((await setups.GetInitialSetupData("AsFound", "P-1", 1, 1, "DREP", CancellationToken.None)).ToleranceTypeChanged);

            Assert.True((await mediator.Send(new SetLegalServicesCommand(new LegalServicesDto(false, false),
                new TolerancesToApplyDto(false, false, false, false, true, false), false))).IsSuccess);

            Assert.True((await setups.GetInitialSetupData("AsFound", "P-1", 1, 1, "DREP", CancellationToken.None)).ToleranceTypeChanged);
        }

        [Fact]
        public async Task A_completed_certificate_leaves_its_device_and_packages_to_the_next_certificate_of_the_device()
        {
            var mediator = await WithPackage();
            Assert.True((await mediator.Send(new SetSkipAsFoundCommand(true))).IsSuccess);
            Assert.True((await mediator.Send(new AddOrUpdateArticleCertificateRemarksCommand(new ArticleCertificateRemarksDto { Reason = "PackageWideEnough" }))).IsSuccess);

            var completed = await mediator.Send(new CompleteCertificateCommand());

            Assert.True(completed.IsSuccess, Errors(completed));
            using var next = NewContainer();
            await next.Resolve<IMediator>().Send(new AddInitialCertificateDataCommand
            {
                ArmDeviceId = 42, CustomerId = "7", CertificateCode = "AWICC", CertificateId = "C-43", ServiceProvider = "SP-1"
            });
            var applied = await next.Resolve<IMediator>().Send(new ApplySpecDataCommand());
            Assert.True(applied.IsSuccess, Errors(applied));
            Assert.True((await next.Resolve<ICertificateReadModelRepository>().GetSkipAsFound(CancellationToken.None)).Value);
            Assert.True((await next.Resolve<IMediator>().Send(new InitializeMethodSelectionCommand())).IsSuccess);
            var defined = await next.Resolve<IMediator>().Send(new CreateDynamicTestLoadCommand());
            Assert.True(defined.IsSuccess, Errors(defined));
            var article = (await next.Resolve<IMediator>().Send(new GetDynamicTestLoadDefinitionQuery())).Value.Articles.Single();
            Assert.Equal(("P-1", "Soup", (decimal?)250, (decimal?)262, (decimal?)1.01m, 1),
                (article.TestLoadId, article.Name, article.NominalNetWeight.Value, article.NominalGrossweight, article.CorrectionFactor.Value, article.Conveyors.Single().Value));
            var remarks = await next.Resolve<IMediator>().Send(new AddOrUpdateArticleCertificateRemarksCommand(new ArticleCertificateRemarksDto()));
            Assert.True(remarks.IsSuccess, Errors(remarks));
            Assert.Equal("PackageWideEnough", (await next.Resolve<IMediator>().Send(new GetArticleCertificateRemarksQuery())).Value.Reason);
        }

        [Fact]
        public async Task A_sensitivity_adjustment_set_on_the_conditions_screen_is_stored_and_read_back()
        {
            var mediator = _container.Resolve<IMediator>();
            await mediator.Send(new AddInitialCertificateDataCommand
            {
                ArmDeviceId = 42, CustomerId = "7", CertificateCode = "AWICC", CertificateId = "C-42", ServiceProvider = "SP-1"
            });
            Assert.True((await mediator.Send(new PrepareSensitivityAdjustingCommand("AsFound"))).IsSuccess);

            var set = await mediator.Send(new SetSensitivityAdjustmentCommand(new SensitivityAdjustingDto { Stage = "AsFound", AdjustmentMade = true, External = true, WeightNote = "W-7" }));

            Assert.True(set.IsSuccess, Errors(set));
            var file = Path.Combine(_folder, "certificates", "C-42.json");
            for (var wait = 0; wait < 50 && !File.ReadAllText(file).Contains("W-7"); wait++) await Task.Delay(100);
            await _container.Resolve<IDataRepositoryCache<SensitivityAdjusting>>().RemoveAsync(CancellationToken.None);
            var read = await mediator.Send(new GetSensitivityAdjustmentQuery("AsFound"));
            Assert.True(read.IsSuccess, Errors(read));
            Assert.Equal(("AsFound", true, true, "W-7"), (read.Value.Stage, read.Value.AdjustmentMade, read.Value.External, read.Value.WeightNote));
        }

        [Fact]
        public async Task MID_options_saved_in_the_certificate_file_are_read_back_when_it_is_resumed()
        {
            var mediator = _container.Resolve<IMediator>();
            await mediator.Send(new AddInitialCertificateDataCommand
            {
                ArmDeviceId = 42, CustomerId = "7", CertificateCode = "AWICC", CertificateId = "C-42", ServiceProvider = "SP-1"
            });
            var saved = await mediator.Send(new AddOrUpdateMIDOptionsCommand(new MIDOptionsDto { Conformity = new MiDConformityDto
            {
                ApprovalNumber = "T10234", PowerSupply = "230 V", Frequency = "50 Hz", TemperatureLimit = "-10 / +40", TareValue = 12
            } }));
            Assert.True(saved.IsSuccess, Errors(saved));
            var file = Path.Combine(_folder, "certificates", "C-42.json");
            for (var wait = 0; wait < 50 && !File.ReadAllText(file).Contains("T10234"); wait++) await Task.Delay(100);

            using var next = NewContainer();
            Assert.True((await next.Resolve<IMediator>().Send(new ResumeCertificateCommand("C-42", file, "AWICC"))).IsSuccess);

            var read = await next.Resolve<IMediator>().Send(new GetMIDOptionsQuery());

            Assert.True(read.IsSuccess, Errors(read));
            var conformity = read.Value.Conformity;
            Assert.Equal(("T10234", "230 V", "50 Hz", "-10 / +40", 12m),
                (conformity.ApprovalNumber, conformity.PowerSupply, conformity.Frequency, conformity.TemperatureLimit, conformity.TareValue));
        }

        /// <summary> A certificate with its method selection and one package (P-1) on conveyor 1. </summary>
        private async Task<IMediator> WithPackage()
        {
            var mediator = _container.Resolve<IMediator>();
            await mediator.Send(new AddInitialCertificateDataCommand
            {
                ArmDeviceId = 42, CustomerId = "7", CertificateCode = "AWICC", CertificateId = "C-42", ServiceProvider = "SP-1"
            });
            Assert.True((await mediator.Send(new InitializeMethodSelectionCommand())).IsSuccess);
            var device = await _container.Resolve<PRIRONOR.Certificates.AWICC.Application.Context.Common.Services.IDeviceSettingsService>().GetDeviceSettings(CancellationToken.None);
            // As AddOrUpdateArticleCommand's handler defines it (its tolerance validator is not registered by 055's installer).
            var mapper = _container.Resolve<PRIRONOR.TypeMapping.ITypeMapper>();
            var article = new ArticleDto
            {
                TestLoadId = "P-1", Name = "Soup", NominalNetWeight = 250, NominalGrossweight = 262, NominalTareWeight = 12, Speed = 40,
                CorrectionFactor = 1.01m, Length = 100, Width = 80, Height = 50, Conveyors = new[] { 1 }.ToList().AsReadOnly()
            };
            var validator = new ToleranceValidator(_container.Resolve<IAwiccToleranceService>(),
                _container.Resolve<PRIRONOR.Certificates.AWICC.Domain.Services.Devices.IDeviceSettingsService>(), _container.Resolve<IMethodSelectionReadModelRepository>());
            var definition = DynamicTestLoadDefinition.Create(new DynamicTestLoadCandidate
            {
                Articles = new List<ArticleCandidate> { mapper.Map<ArticleDto, ArticleCandidate>(article) },
                DeviceSettings = mapper.Map<DeviceSettingsDto, DeviceSettingsCandidate>(device)
            }, validator, 1);
            Assert.True(definition.IsSuccess, Errors(definition));
            var added = await _container.Resolve<IDynamicTestLoadRepository>().AddOrUpdateAsync(definition.Value, CancellationToken.None, true, false);
            Assert.True(added.IsSuccess, Errors(added));
            return mediator;
        }

        private static string Errors<T>(CSharpFunctionalExtensions.Result<T, IValidationState> result) =>
            result.IsFailure ? string.Join("; ", result.Error.ToErrors().Select(e => e.PropertyName + " " + e.ErrorCode + " " + e.ErrorMessage)) : null;
    }
}
