using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Castle.MicroKernel.Registration;
using MediatR;
using NorreRo.Common.Application.AdditionalEquipment.Queries.GetTestEquipment;
using NorreRo.Common.Application.Titrators.Equipment.Commands;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.BurCalCert.Application.Certificate.Commands;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Application.Equipment.Dtos;
using PRIRONOR.Certificates.Shared.Application.Equipment.Queries;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;
using ModelEquipmentType = PRIRONOR.Certificates.Common.Models.EquipmentType;

namespace BurCalCert.Tests
{
    /// <summary>
    /// A new technician's titrator equipment, saved in the settings to the registry stand-in, in a BurCalCert certificate.
    /// The settings view model and an entry's own constructor need the WPF runtime, so the entries are made as
    /// SettingsTitratorDueTests makes them (their base's loading constructor, as the settings load fills them).
    /// </summary>
    public class SettingsTitratorEquipmentInCertificateTests
    {
        /// <summary> A run of the module whose registry is the settings' stand-in. </summary>
        internal static BurCalCertFixture Run(IArmService registry)
        {
            var run = new BurCalCertFixture();
            run.Container.Register(Component.For<IArmService>().Instance(registry).Named("settings registry").IsDefault());
            return run;
        }

        /// <summary>
        /// The settings save the balance B-1 and the trimming resistor TR-1; a certificate offers B-1 as its balance,
        /// it is picked, and the certificate is resumed by the next run: its equipment screen shows the set, and the
        /// balance list offered again holds B-1 only (the set's balance was looked up with no type, and the cached answer,
        /// every registry item read as a balance, was offered).
        /// </summary>
        [Fact]
        public async Task A_resumed_certificate_offers_the_settings_balance_and_no_other_item_as_its_balance()
        {
            var registry = new ArmServiceStandIn(new DataFolder(Directory.CreateTempSubdirectory("settings").FullName));
            using var first = Run(registry);
            var settings = (SettingsViewModel)RuntimeHelpers.GetUninitializedObject(typeof(SettingsViewModel));
            settings.Translations = new TranslationDictionary();
            var list = new EquipmentViewModel(settings);
            foreach (var (type, record) in new[] { (typeof(BalanceEquipmentViewModel), new Equipment { Id = 1, EquipmentNumber = "B-1", EquipmentType = new EquipmentType { Id = 7, Name = "Balance" } }),
                (typeof(TrimmingResistorViewModel), new Equipment { Id = 3, EquipmentNumber = "TR-1", EquipmentType = new EquipmentType { Id = 10, Name = "Trimming Resistor" } }) })
            {
                var item = (BaseEquipmentViewModel)RuntimeHelpers.GetUninitializedObject(type);
                typeof(BaseEquipmentViewModel).GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, new[] { typeof(EquipmentViewModel), typeof(Equipment) })
                    .Invoke(item, new object[] { list, record });
                list.Items.Add(item);
            }
            list.Save();

            var mediator = first.Container.Resolve<IMediator>();
            await CertificateJobTests.Succeeds(mediator, CertificateJobTests.NewCertificate());
            var offered = await mediator.Send(new GetEquipmentQuery<BalanceEquipmentDto>(ModelEquipmentType.Balance));
            await CertificateJobTests.Succeeds(mediator, new SetEquipmentCommand(Assert.Single(offered.Value)));
            var file = await first.Container.Resolve<PRIRONOR.Certificates.Shared.Infrastructure.IStorageRegistry>()
                .GetRegisteredResolvers<PRIRONOR.Certificates.BurCalCert.Persistence.Storage.CertificateDataModel>().Single().GetLocation(CancellationToken.None);

            using var next = Run(registry);
            mediator = next.Container.Resolve<IMediator>();
            await CertificateJobTests.Succeeds(mediator, new ResumeCertificateCommand(42, "TECH-001-121326-BurCalCert", file, "BurCalCert"));
            var shown = await mediator.Send(new GetTestEquipmentQuery());
            var again = await mediator.Send(new GetEquipmentQuery<BalanceEquipmentDto>(ModelEquipmentType.Balance));

            Assert.Equal("B-1", Assert.Single(shown.Value.EquipmentSet).EquipmentNumber);
            Assert.Equal(new[] { "B-1" }, again.Value.Select(x => x.EquipmentNumber));
        }
    }
}
