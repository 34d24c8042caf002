using System.Threading;
using System.Threading.Tasks;
using EngineWalk;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateDynamicTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.PrepareWeightSetsEquipment;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.SetSelectedWeightSets;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Queries.WeightSets.GetSelectedEquipmentWeightSets;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using NorreRo.Engine.Workflow;
using Xunit;

namespace AwiccScreens.Tests
{
    public sealed partial class AwiccWalkTests
    {
        /// <summary>
        /// On a new certificate's weight set screen the technician picks the M1 set of the registry's equipment and ticks
        /// store for next certificate, and finishes the certificate; the device's next certificate (a new process) opens its
        /// weight set screen with the M1 set taken (the finished certificate left the device's packages but no weight sets,
        /// so the next one offered none).
        /// </summary>
        [Fact]
        public async Task Weight_sets_stored_for_the_next_certificate_are_taken_by_the_devices_next_certificate()
        {
            new DataFolder(_first.Root).WriteList("equipment.xml", "Equipment", new[] { FinalScreensTests.WeightSet(2, "M1-1", "M1", FinalScreensTests.M1) });
            await FinishedAndNext(async () =>
            {
                // What the weight set screen sends: the picked set, with store for next certificate ticked.
                AwiccHost.Ok(await _host.Mediator.Send(new PrepareWeightSetsEquipmentCommand()));
                var picked = (await _host.Mediator.Send(new GetAvailableWeightSetsQuery())).Value;
                AwiccHost.Ok(await _host.Mediator.Send(new SetSelectedWeightSetsCommand { WeightSets = new AwiccSelectedWeightSets { WeightSets = picked, StoreForNextCertificate = true } }));
            });
            AwiccHost.Ok(await _host.Mediator.Send(new PrepareWeightSetsEquipmentCommand()));
            var taken = (await _host.Mediator.Send(new GetSelectedEquipmentWeightSetsQuery())).Value.WeightSets.Value;
            Assert.Equal("M1-1", Assert.Single(taken).WeightSetNumber);
        }
    }
}
