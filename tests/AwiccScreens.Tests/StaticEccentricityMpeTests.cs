using System;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetLegalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.PerformStaticEccentricity;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetStaticEccentricity;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.PrepareWeightSetsEquipment;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.SetSelectedWeightSets;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;
using MassUnitOfMeasure = PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure;

namespace AwiccScreens.Tests
{
    /// <summary> The static eccentricity screen's maximum permissible error, with a weight set selected on the weight set screen. </summary>
    public sealed class StaticEccentricityMpeTests : IDisposable
    {
        private readonly AwiccHost _host = new AwiccHost();

        public void Dispose() => _host.Dispose();

        [Fact]
        public async Task The_mpe_is_the_OIML_in_service_tolerance_at_the_load_and_follows_a_load_set_from_the_selected_weights()
        {
            await _host.CreateCertificate();
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
            // The MPE table applies to legal verification or certification (without either it stays empty, shown as 0.0).
            Assert.True((await _host.Mediator.Send(new SetLegalServicesCommand(new LegalServicesDto(true, false),
                new TolerancesToApplyDto(false, false, false, true, false, false), false))).IsSuccess);
            AwiccHost.Ok(await _host.Mediator.Send(new PrepareWeightSetsEquipmentCommand()));
            var w200 = WeightId.Create("WS-1", 200m, 1).Value;
            var w100 = WeightId.Create("WS-1", 100m, 2).Value;
            AwiccHost.Ok(await _host.Mediator.Send(new SetSelectedWeightSetsCommand { WeightSets = new AwiccSelectedWeightSets { WeightSets = new[] { new WeightSetDto
            {
                WeightSetNumber = "WS-1", Class = WeightSetClass.F1, Type = WeightSetType.OIML, WeightSystem = WeightSystem.Metric,
                Items = new[]
                {
                    new WeightSetItemDto { WeightId = w200, NominalInGrams = 200m, NominalUnitOfMeasure = MassUnitOfMeasure.Gram },
                    new WeightSetItemDto { WeightId = w100, NominalInGrams = 100m, NominalUnitOfMeasure = MassUnitOfMeasure.Gram }
                }
            } } } }));
            var state = new StaticTestProgressStateDto("AsFound", 1, 1);
            AwiccHost.Ok(await _host.Mediator.Send(new PerformStaticEccentricityCommand(state)));

            // Class XIII(1), e = 0.1 g: the first load, a third of 600 g, is 2000 e, in service 2 e = 0.2 g (OIML R 76, 500 e < m <= 2000 e).
            var created = (await _host.Mediator.Send(new GetStaticEccentricityTestQuery(state))).Value;
            Assert.Equal((200m, 0.2m), (created.Setup.TestLoad.TestLoad.RoundedValue, created.Setup.Mpe.RoundedValue));

            AwiccHost.Ok(await _host.Mediator.Send(new SetStaticEccentricityTestLoadCommand(state)
            {
                TestLoad = new LoadCandidate { TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(300m, null, null, null), UsedWeights = new[] { w200, w100 } } }
            }));

            // 300 g is 3000 e: in service 2 x 1.5 e = 0.3 g (2000 e < m <= 10000 e).
            var set = (await _host.Mediator.Send(new GetStaticEccentricityTestQuery(state))).Value;
            Assert.Equal((300m, 0.3m, false), (set.Setup.TestLoad.TestLoad.RoundedValue, set.Setup.Mpe.RoundedValue, set.Setup.Mpe.IsEmpty));
        }
    }
}
