using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using NorreRo.Common.Application.AdditionalEquipment.Queries.GetTestEquipment;
using NorreRo.Common.Application.Titrators.Equipment.Commands;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Commands;
using PRIRONOR.Certificates.BurCalCert.Application.BuretteCalibration.Dtos;
using PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Entities;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Enums;
using PRIRONOR.Certificates.BurCalCert.Domain.BuretteCalibration.Repositories;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.Shared.Application.Equipment.Queries;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;
using EquipmentType = PRIRONOR.Certificates.Common.ArmService.EquipmentType;
using ModelEquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType;

namespace BurCalCert.Tests
{
    /// <summary> A new technician's BurCalCert certificate over the equipment the settings saved to the registry stand-in. </summary>
    public class NewUserBuretteWalkTests
    {
        /// <summary>
        /// The settings save a balance and a 10 mL reference burette with its certified volumes and its optional
        /// uncertainty points left blank; a new certificate offers that burette, takes both, weighs both burettes off their
        /// nominal and certified volumes and judges each volume's systematic error against the 10 mL burette's 0.02: the
        /// series burette dispensing too much at 10 % (-0.0135) passes, too little at 50 % (0.0317) and too much at 100 %
        /// (-0.0257) fail; the next run resumes it with the same equipment and results. (The burette failed to map for
        /// want of uncertainty points and was not offered, so no calibration could start.)
        /// </summary>
        [Fact]
        public async Task A_reference_burette_saved_without_uncertainty_points_is_offered_and_the_certificate_judged_and_resumed()
        {
            var registry = new ArmServiceStandIn(new DataFolder(Directory.CreateTempSubdirectory("settings").FullName));
            var details = new ReferenceBuretteEquipmentDetails
            {
                VolumeItems = new[] { (0.1, 1.001), (0.3, 3.0), (0.5, 4.998), (1.0, 9.995) }
                    .Select((p, i) => new ReferenceBuretteEquipmentDetail(i + 1, p.Item1, p.Item2, VolumeUnit.Liters.GetStringValue())).ToArray(),
                UncertaintyItems = new ReferenceBuretteEquipmentDetail[0]
            };
            registry.SaveEquipment(new[]
            {
                new Equipment { Id = 1, EquipmentNumber = "B-1", ModelType = "XPR", EquipmentType = new EquipmentType { Id = 7, Name = "Balance" } },
                new Equipment { Id = 2, EquipmentNumber = "RB-1", BuretteType = "DV1010", BuretteVolume = 10, Uncertainty = 0.01, Details = details.Serialize().InnerXml,
                    EquipmentType = new EquipmentType { Id = 8, Name = "Reference Burette" } }
            });

            using var first = SettingsTitratorEquipmentInCertificateTests.Run(registry);
            var mediator = first.Container.Resolve<IMediator>();
            await CertificateJobTests.Succeeds(mediator, CertificateJobTests.NewCertificate());
            var balance = Assert.Single((await mediator.Send(new GetEquipmentQuery<BalanceEquipmentDto>(ModelEquipmentType.Balance))).Value);
            var burette = Assert.Single((await mediator.Send(new GetEquipmentQuery<ReferenceBuretteEquipmentDto>(ModelEquipmentType.ReferenceBurette))).Value);
            await CertificateJobTests.Succeeds(mediator, new SetEquipmentCommand(balance));
            await CertificateJobTests.Succeeds(mediator, new SetEquipmentCommand(burette));
            await CertificateJobTests.Succeeds(mediator, new AcceptTestEquipmentCommand(new EquipmentDto[] { balance, burette }));
            await CertificateJobTests.Succeeds(mediator, new CreateBuretteCalibrationContextCommand());
            foreach (var type in new[] { BuretteCalibrationType.RefBurette, BuretteCalibrationType.SeriesBurette })
            foreach (var (at, volume, off) in new[] { (BuretteCalibrationCategory.WeightAt10, 1.004m, 0.012m), (BuretteCalibrationCategory.WeightAt50, 4.97m, -0.03m), (BuretteCalibrationCategory.WeightAt100, 9.96m, 0.03m) })
            {
                await CertificateJobTests.Succeeds(mediator, new MoveToNextLarsActionStateCommand());
                await CertificateJobTests.Succeeds(mediator, new SetBuretteMeasurementsCommand(new BuretteCalibrationMeasurementsGroupDto(LarsActionsState.ReadyForGetResults, at, type, false,
                    Enumerable.Range(1, BuretteMeasurementsGroup.GetMeasurementsCountByCategory(at)).Select(i => new BuretteCalibrationMeasurementDto(i, type == BuretteCalibrationType.RefBurette ? volume : volume + off + 0.001m * (i % 2))).ToArray())));
            }
            var file = await first.Container.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>()
                .GetRegisteredResolvers<PRIRONOR.Certificates.BurCalCert.Persistence.Storage.CertificateDataModel>().Single().GetLocation(CancellationToken.None);

            using var next = SettingsTitratorEquipmentInCertificateTests.Run(registry);
            mediator = next.Container.Resolve<IMediator>();
            await CertificateJobTests.Succeeds(mediator, new ResumeCertificateCommand(42, "TECH-001-121326-BurCalCert", file, "BurCalCert"));
            var shown = await mediator.Send(new GetTestEquipmentQuery());
            var calculations = (await next.Container.Resolve<IBuretteCalibrationRepository>().GetAsync(CancellationToken.None)).Value.Calculations.Value;

            Assert.Equal(new[] { "B-1", "RB-1" }, shown.Value.EquipmentSet.Select(e => e.EquipmentNumber));
            Assert.Equal(new[] { (-0.0135m, TestResult.Passed), (0.0317m, TestResult.Failed), (-0.0257m, TestResult.Failed) },
                new[] { calculations.WeightAt10, calculations.WeightAt50, calculations.WeightAt100 }.Select(c => (c.SystematicError.Error.RoundedValue, c.SystematicError.Result)));
        }

        /// <summary>
        /// The device screen's pick of a new customer's titrator whose room the registry holds: the devices query the
        /// screen shows (and its save stores as the certificate's location) gives the titrator's building, floor and room.
        /// (The pick stored them with the device, but the device read back from the certificate's file came without them,
        /// so the screen showed an empty location.)
        /// </summary>
        [Fact]
        public async Task The_titrators_location_in_the_registry_is_shown_on_the_device_screen()
        {
            var folder = new DataFolder(Directory.CreateTempSubdirectory("registry").FullName);
            folder.WriteList("devices.xml", "Devices", new[]
            {
                new Device { Id = 50, CustomerId = 7, ModelType = "Titrator", ModelName = "EVA V3", SerialNumber = "T-1", Manufacturer = "M", Building = "Lab 2", Floor = "3", Room = "301" },
                new Device { Id = 51, CustomerId = 7, ModelType = "Titrator", ModelName = "dDrive", SerialNumber = "D-1", Manufacturer = "M" }
            });
            using var run = SettingsTitratorEquipmentInCertificateTests.Run(new ArmServiceStandIn(folder));
            var mediator = run.Container.Resolve<IMediator>();
            await CertificateJobTests.Succeeds(mediator, CertificateJobTests.NewCertificate());
            await CertificateJobTests.PickDevices(mediator);

            var info = await mediator.Send(new NorreRo.Common.Application.Titrators.Devices.Queries.GetDevicesInfo.GetDevicesInfoQuery());

            var titrator = info.Value.Devices.OfType<NorreRo.Common.Application.Titrators.Devices.Dtos.TitratorDeviceInfo>().Single();
            Assert.Equal(("Lab 2", "3", "301"), (titrator.Building, titrator.Floor, titrator.Room));
        }

        /// <summary>
        /// A colleague finishes the burette's certificate with balance B-1 (id 1) and reference burette RB-1 (id 2), listed
        /// with this run's registry documents; a new certificate of that burette on this run imports it. Answers the import's accept.
        /// </summary>
        private static async Task<PRIRONOR.Certificates.BurCalCert.Application.Import.Commands.AcceptImportCommand> ImportAColleaguesCertificate(BurCalCertFixture run)
        {
            using var earlier = new BurCalCertFixture();
            var mediator = earlier.Container.Resolve<IMediator>();
            await CertificateJobTests.Succeeds(mediator, CertificateJobTests.NewCertificate());
            await CertificateJobTests.PickDevices(mediator);
            await CertificateJobTests.Succeeds(mediator, new AcceptTestEquipmentCommand(new EquipmentDto[]
            {
                new BalanceEquipmentDto { Id = 1, EquipmentNumber = "B-1", ModelType = "XPR" },
                new ReferenceBuretteEquipmentDto { Id = 2, EquipmentNumber = "RB-1", Volume = 10m, Uncertainty = 0.01, CertifiedVolumeAt10 = 1m, CertifiedVolumeAt50 = 5m, CertifiedVolumeAt100 = 10m }
            }));
            var finished = await earlier.Container.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>()
                .GetRegisteredResolvers<PRIRONOR.Certificates.BurCalCert.Persistence.Storage.CertificateDataModel>().Single().GetLocation(CancellationToken.None);

            run.Container.Resolve<DataFolder>().WriteList("documents.xml", "Documents", new[]
            {
                new PRIRONOR.TD.Contracts.Documents.CertificateDocumentInfo
                {
                    CertificateId = "TECH-001-121326-BurCalCert", Status = PRIRONOR.TD.Contracts.Documents.ServiceDocumentStatus.Finished, ModifiedDate = System.DateTime.Now,
                    FilesInfo = new PRIRONOR.TD.Contracts.Documents.CertificateDocumentFilesInfo { MainDataFilePath = finished.ToString() },
                    DeviceInfo = new PRIRONOR.TD.Contracts.Documents.ServiceDocumentDeviceInfo { Id = 42, ModelName = "Burette 10 mL", SerialNumber = "SN-1" },
                    CustomerInfo = new PRIRONOR.TD.Contracts.Documents.ServiceDocumentCustomerInfo { LocationNumber = "7", Name = "Lab" }
                }
            });
            mediator = run.Container.Resolve<IMediator>();
            await CertificateJobTests.Succeeds(mediator, CertificateJobTests.NewCertificate("TECH-002-121326-BurCalCert"));
            await CertificateJobTests.PickDevices(mediator);
            await CertificateJobTests.Succeeds(mediator, new PRIRONOR.Certificates.BurCalCert.Application.Import.Commands.CreateImportContextCommand());
            await CertificateJobTests.Succeeds(mediator, new PRIRONOR.Certificates.BurCalCert.Application.Import.Commands.UpdateImportCommand(false, true, "TECH-001-121326-BurCalCert"));
            return new PRIRONOR.Certificates.BurCalCert.Application.Import.Commands.AcceptImportCommand();
        }

        /// <summary>
        /// The import screen brings the reference burette of the burette's certificate finished earlier; the equipment
        /// screen shows it imported (it cannot be discarded there) and accepts it; the next run resumes the certificate
        /// and its equipment screen shows it imported still. (The set stored no import mark, so after a resume the
        /// imported burette read as one picked by hand.)
        /// </summary>
        [Fact]
        public async Task An_imported_reference_burette_stays_imported_after_a_resume()
        {
            var registry = new ArmServiceStandIn(new DataFolder(Directory.CreateTempSubdirectory("settings").FullName));
            registry.SaveEquipment(new[]
            {
                new Equipment { Id = 1, EquipmentNumber = "B-1", ModelType = "XPR", EquipmentType = new EquipmentType { Id = 7, Name = "Balance" } },
                new Equipment { Id = 2, EquipmentNumber = "RB-1", BuretteVolume = 10, Uncertainty = 0.01, EquipmentType = new EquipmentType { Id = 8, Name = "Reference Burette" },
                    Details = new ReferenceBuretteEquipmentDetails { VolumeItems = new[] { 0.1, 0.5, 1.0 }.Select((v, i) => new ReferenceBuretteEquipmentDetail(i + 1, v, v * 10, "mL")).ToArray() }.Serialize().InnerXml }
            });
            using var first = SettingsTitratorEquipmentInCertificateTests.Run(registry);
            var mediator = first.Container.Resolve<IMediator>();
            await CertificateJobTests.Succeeds(mediator, await ImportAColleaguesCertificate(first));
            await CertificateJobTests.Succeeds(mediator, new SetEquipmentCommand(
                Assert.Single((await mediator.Send(new GetEquipmentQuery<BalanceEquipmentDto>(ModelEquipmentType.Balance))).Value)));
            var shown = await mediator.Send(new GetTestEquipmentQuery());
            await CertificateJobTests.Succeeds(mediator, new AcceptTestEquipmentCommand(shown.Value.EquipmentSet));
            var file = await first.Container.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>()
                .GetRegisteredResolvers<PRIRONOR.Certificates.BurCalCert.Persistence.Storage.CertificateDataModel>().Single().GetLocation(CancellationToken.None);

            using var next = SettingsTitratorEquipmentInCertificateTests.Run(registry);
            mediator = next.Container.Resolve<IMediator>();
            await CertificateJobTests.Succeeds(mediator, new ResumeCertificateCommand(42, "TECH-002-121326-BurCalCert", file, "BurCalCert"));
            var resumed = await mediator.Send(new GetTestEquipmentQuery());

            Assert.Equal(new[] { ("B-1", false), ("RB-1", true) }, shown.Value.EquipmentSet.Select(e => (e.EquipmentNumber, e.IsImported)));
            Assert.Equal(shown.Value.EquipmentSet.Select(e => (e.EquipmentNumber, e.IsImported)), resumed.Value.EquipmentSet.Select(e => (e.EquipmentNumber, e.IsImported)));
        }

        /// <summary>
        /// A colleague's finished certificate of the burette is imported by a technician whose registry holds the balance
        /// but not the colleague's reference burette: the import goes on without that burette and the equipment screen
        /// opens with the technician's own choice to make. (The burette's lookup came back null and its mapping threw, so
        /// the import's accept crashed.)
        /// </summary>
        [Fact]
        public async Task An_import_whose_reference_burette_is_not_in_the_registry_goes_on_without_it()
        {
            var registry = new ArmServiceStandIn(new DataFolder(Directory.CreateTempSubdirectory("settings").FullName));
            registry.SaveEquipment(new[]
            {
                new Equipment { Id = 1, EquipmentNumber = "B-1", ModelType = "XPR", EquipmentType = new EquipmentType { Id = 7, Name = "Balance" } },
                new Equipment { Id = 3, EquipmentNumber = "RB-3", BuretteVolume = 10, Uncertainty = 0.01, EquipmentType = new EquipmentType { Id = 8, Name = "Reference Burette" },
                    Details = new ReferenceBuretteEquipmentDetails { VolumeItems = new[] { 0.1, 0.5, 1.0 }.Select((v, i) => new ReferenceBuretteEquipmentDetail(i + 1, v, v * 10, "mL")).ToArray() }.Serialize().InnerXml }
            });
            using var run = SettingsTitratorEquipmentInCertificateTests.Run(registry);
            var mediator = run.Container.Resolve<IMediator>();

            await CertificateJobTests.Succeeds(mediator, await ImportAColleaguesCertificate(run));
            var shown = await mediator.Send(new GetTestEquipmentQuery());
            var burette = Assert.Single((await mediator.Send(new GetEquipmentQuery<ReferenceBuretteEquipmentDto>(ModelEquipmentType.ReferenceBurette))).Value);
            await CertificateJobTests.Succeeds(mediator, new SetEquipmentCommand(burette));

            Assert.Empty(shown.Value.EquipmentSet);
            Assert.Equal(new[] { ("RB-3", false) }, (await mediator.Send(new GetTestEquipmentQuery())).Value.EquipmentSet.Select(e => (e.EquipmentNumber, e.IsImported)));
        }

        /// <summary>
        /// A burette's first certificate is finished with the location typed on the device screen, which is kept for the
        /// device's next certificate; the next certificate (another run) starts at that location, and its device screen
        /// shows it. (The location read for the new certificate was set but not stored with it, so the screen showed none.)
        /// </summary>
        [Fact]
        public async Task The_next_certificate_of_a_burette_starts_at_the_location_its_last_one_was_finished_at()
        {
            var folder = new DataFolder(Directory.CreateTempSubdirectory("registry").FullName);
            folder.WriteList("devices.xml", "Devices", new[]
            {
                new Device { Id = 50, CustomerId = 7, ModelType = "Titrator", ModelName = "EVA V3", SerialNumber = "T-1", Manufacturer = "M" },
                new Device { Id = 51, CustomerId = 7, ModelType = "Titrator", ModelName = "dDrive", SerialNumber = "D-1", Manufacturer = "M" }
            });
            var registry = new ArmServiceStandIn(folder);
            using (var first = SettingsTitratorEquipmentInCertificateTests.Run(registry))
            {
                var mediator = first.Container.Resolve<IMediator>();
                await CertificateJobTests.Succeeds(mediator, CertificateJobTests.NewCertificate());
                await CertificateJobTests.PickDevices(mediator);
                await CertificateJobTests.Succeeds(mediator, new PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands.SaveDeviceLocationCommand(
                    new NorreRo.Common.Application.Titrators.Devices.Dtos.DeviceLocationDto("Lab 2", "3", "301")));
                await CertificateJobTests.Succeeds(mediator, new CompleteCertificateCommand());
            }

            using var next = SettingsTitratorEquipmentInCertificateTests.Run(registry);
            var nextMediator = next.Container.Resolve<IMediator>();
            await CertificateJobTests.Succeeds(nextMediator, CertificateJobTests.NewCertificate("TECH-002-121326-BurCalCert"));
            await CertificateJobTests.PickDevices(nextMediator);
            var info = await nextMediator.Send(new NorreRo.Common.Application.Titrators.Devices.Queries.GetDevicesInfo.GetDevicesInfoQuery());

            var titrator = info.Value.Devices.OfType<NorreRo.Common.Application.Titrators.Devices.Dtos.TitratorDeviceInfo>().Single();
            Assert.Equal(("Lab 2", "3", "301"), (titrator.Building, titrator.Floor, titrator.Room));
        }

        /// <summary>
        /// A burette's first certificate is finished with a contact typed on the customer screen (no e-mail); the next
        /// certificate of the same burette (another run) starts with that contact, as its create reads the contact from
        /// the specification data. (The completion stored the location only, so the registry's empty contact came back.)
        /// </summary>
        [Fact]
        public async Task The_next_certificate_of_a_burette_starts_with_the_contact_its_last_one_was_finished_with()
        {
            var registry = new ArmServiceStandIn(new DataFolder(Directory.CreateTempSubdirectory("registry").FullName));
            using (var first = SettingsTitratorEquipmentInCertificateTests.Run(registry))
            {
                var mediator = first.Container.Resolve<IMediator>();
                await CertificateJobTests.Succeeds(mediator, CertificateJobTests.NewCertificate());
                await CertificateJobTests.Succeeds(mediator, new PRIRONOR.Certificates.BurCalCert.Application.Devices.Commands.SaveDeviceLocationCommand(
                    new NorreRo.Common.Application.Titrators.Devices.Dtos.DeviceLocationDto("", "", "")));
                await CertificateJobTests.Succeeds(mediator, new PRIRONOR.Certificates.Shared.Application.Customer.Commands.SetCustomerContactCommand
                    { Contact = new PRIRONOR.Certificates.Shared.Domain.Customer.Candidates.CustomerContactCandidate { Name = "Ann Lee", Phone = "555-0101", ServiceOrderNo = "SO" } });
                await CertificateJobTests.Succeeds(mediator, new CompleteCertificateCommand());
            }

            using var next = SettingsTitratorEquipmentInCertificateTests.Run(registry);
            var nextMediator = next.Container.Resolve<IMediator>();
            await CertificateJobTests.Succeeds(nextMediator, CertificateJobTests.NewCertificate("TECH-002-121326-BurCalCert"));
            var contact = (await nextMediator.Send(new PRIRONOR.Certificates.Shared.Application.Customer.Queries.GetCustomerContactQuery())).Value;

            Assert.Equal(("Ann Lee", null, "555-0101"), (contact.Name.Value, contact.Email.Value, contact.Phone.Value));
        }
    }
}
