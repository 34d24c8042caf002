using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Application;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.PrepareWeightSetsEquipment;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.SetSelectedWeightSets;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Queries.WeightSets.GetSelectedEquipmentWeightSets;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.WeightSetData.WeightSets;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;

namespace AwiccScreens.Tests
{
    public sealed class AwiccRegistryWeightSetTests : IDisposable
    {
        private readonly AwiccHost _host = new AwiccHost();

        public void Dispose() => _host.Dispose();

        /// <summary>
        /// A 3000 g checkweigher (e 1 g) and the registry's M1 set (4110 g, as the settings save it: grams): the set offered
        /// is judged sufficient, and once picked its weights keep their nominals in their marking unit (g).
        /// </summary>
        [Fact]
        public async Task A_registry_weight_set_in_grams_is_sufficient_for_a_device_below_its_sum()
        {
            _host.RegistryDevice(new AutomaticWeighing.Range { Number = 1, Capacity = 3000m, DValue = 1m, E = 1m });
            new DataFolder(_host.Root).WriteList("equipment.xml", "Equipment", new[] { FinalScreensTests.WeightSet(2, "M1-1", "M1", FinalScreensTests.M1) });
            await _host.CreateCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new PrepareWeightSetsEquipmentCommand()));
            var offered = (await _host.Mediator.Send(new GetAvailableWeightSetsQuery())).Value;
            AwiccHost.Ok(await _host.Container.Resolve<IDataValidator<SelectWeightSetsCandidate>>().ValidateAsync(new SelectWeightSetsCandidate { WeightSets = offered }, CancellationToken.None));
            AwiccHost.Ok(await _host.Mediator.Send(new SetSelectedWeightSetsCommand { WeightSets = new AwiccSelectedWeightSets { WeightSets = offered } }));
            var picked = Assert.Single((await _host.Mediator.Send(new GetSelectedEquipmentWeightSetsQuery())).Value.WeightSets.Value);
            Assert.Equal(FinalScreensTests.M1, picked.Items.Select(i => i.NominalInUoM));
        }
    }
}
