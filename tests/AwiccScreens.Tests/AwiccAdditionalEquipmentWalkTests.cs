using System;
using System.Linq;
using System.Threading.Tasks;
using NorreRo.Common.Application.AdditionalEquipment.Commands.SetAdditionaEquipmentSet;
using NorreRo.Common.Application.AdditionalEquipment.Dtos;
using NorreRo.Common.Application.AdditionalEquipment.Queries.GetAllAllowedEquipment;
using NorreRo.Common.Application.AdditionalEquipment.Queries.GetTestEquipment;
using NorreRo.Common.Domain.Extensions;
using NorreRo.CommonUi.ScreenElements.Pager;
using NorreRo.CommonUi.Screens.SelectEquipment;
using NorreRo.CommonUi.Screens.SelectEquipment.Factories;
using NorreRo.CommonUi.Screens.SelectEquipment.Options;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ResumeCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SuspendCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Services;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using PRIRONOR.Translations;
using Xunit;
using EquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType;

namespace AwiccScreens.Tests
{
    /// <summary>
    /// The test equipment screen: the technician adds the additional equipment the settings saved in the registry (a
    /// tachometer and an ambient thermometer), it is filed with the certificate, and a resumed certificate reads it back.
    /// </summary>
    public sealed class AwiccAdditionalEquipmentWalkTests
    {
        [Fact]
        public async Task Registry_equipment_offered_is_picked_filed_and_read_back_on_resume()
        {
            using var first = new AwiccHost();
            first.Container.Resolve<IArmService>().SaveEquipment(new[]
            {
                new Equipment { Id = 1, EquipmentNumber = "TACH-1", EquipmentType = new PRIRONOR.Certificates.Common.ArmService.EquipmentType { Id = 6, Name = "Tachometer" } },
                new Equipment { Id = 2, EquipmentNumber = "AMB-2", EquipmentType = new PRIRONOR.Certificates.Common.ArmService.EquipmentType { Id = 23, Name = "Ambient Thermometer" } },
            });
            await first.CreateCertificate();

            var config = (await first.Mediator.Send(new GetEquipmentConfigurationQuery())).Value;
            Assert.Equal(new[] { EquipmentType.Tachometer, EquipmentType.AmbientThermometer }.OrderBy(t => t), config.AllowedTypes.OrderBy(t => t));
            // Each offered type's add button opens its selection screen: the factory has its case (the screen itself needs WPF,
            // which does not load here).
            var selection = new SelectEquipmentViewModelFactory(Castle.Core.Logging.NullLogger.Instance,
                first.Container.Resolve<ITranslationFactory>().CreateTranslation<SelectEquipmentTranslations>(),
                new Castle.DynamicProxy.ProxyGenerator().CreateInterfaceProxyWithoutTarget<IPager>(new Unused()), first.Container.Resolve<IRequestCourier>());
            foreach (var type in config.AllowedTypes)
                Assert.IsNotType<NotImplementedException>(Record.Exception(() => selection.Create(new SelectEquipmentOptions(type, Enumerable.Empty<SelectedEquipmentKey>(), config.IsMultiSelection))));

            var picked = first.Container.Resolve<IEquipmentService>().GetAllAllowedEquipment().Value;
            AwiccHost.Ok(await first.Mediator.Send(new SetAdditionalEquipmentSetCommand(new AdditionalEquipmentSetDto { EquipmentSet = picked, StoreForNextCertificate = true })));

            AwiccHost.Ok(await first.Mediator.Send(new SuspendCertificateCommand()));
            var queued = Assert.Single(first.Container.Resolve<IArmService>().GetServiceDocumentsByType("AWICC", null, "SN-42", DateTime.Today));
            using var resumed = new AwiccHost(first.Root);
            AwiccHost.Ok(await resumed.Mediator.Send(new ResumeCertificateCommand(queued.DocumentId, queued.FilePath, "AWICC")));
            var read = (await resumed.Mediator.Send(new GetTestEquipmentQuery())).Value;
            Assert.Equal(new[] { ("AMB-2", EquipmentType.AmbientThermometer), ("TACH-1", EquipmentType.Tachometer) },
                read.EquipmentSet.Select(e => (e.EquipmentNumber, e.Type)).OrderBy(e => e.EquipmentNumber));
        }

        /// <summary>
        /// A certificate suspended with no additional equipment, resumed in a new process with the equipment in the
        /// registry: the screen's queries, configuration first, then its data, answer the types offered and no selection.
        /// </summary>
        [Fact]
        public async Task A_certificate_resumed_without_additional_equipment_opens_its_screen_with_nothing_selected()
        {
            using var first = new AwiccHost();
            first.Container.Resolve<IArmService>().SaveEquipment(new[]
            {
                new Equipment { Id = 1, EquipmentNumber = "TACH-1", EquipmentType = new PRIRONOR.Certificates.Common.ArmService.EquipmentType { Id = 6, Name = "Tachometer" } },
                new Equipment { Id = 2, EquipmentNumber = "AMB-2", EquipmentType = new PRIRONOR.Certificates.Common.ArmService.EquipmentType { Id = 23, Name = "Ambient Thermometer" } },
            });
            await first.CreateCertificate();
            AwiccHost.Ok(await first.Mediator.Send(new SuspendCertificateCommand()));
            var queued = Assert.Single(first.Container.Resolve<IArmService>().GetServiceDocumentsByType("AWICC", null, "SN-42", DateTime.Today));
            using var resumed = new AwiccHost(first.Root);
            AwiccHost.Ok(await resumed.Mediator.Send(new ResumeCertificateCommand(queued.DocumentId, queued.FilePath, "AWICC")));

            Assert.Equal(2, (await resumed.Mediator.Send(new GetEquipmentConfigurationQuery())).Value.AllowedTypes.Count);
            var read = await resumed.Mediator.Send(new GetTestEquipmentQuery());
            Assert.True(read.IsSuccess);
            Assert.Empty(read.Value?.EquipmentSet ?? Enumerable.Empty<object>());
        }
    }
}
