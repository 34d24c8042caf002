using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetLegalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.CreateSEOITest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetTestLoadValue;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.PrepareWeightSetsEquipment;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.SetSelectedWeightSets;
using PRIRONOR.Certificates.Common.Models;
using StaticTestId = PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects.StaticTestId;
using TestResult = PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects.TestResult;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;
using WeightSetClass = PRIRONOR.Certificates.Shared.Enums.WeightSetClass;

namespace Awicc.Tests
{
    /// <summary> Verdicts of the static tests judged on their limits, as the screens' requests judge them. </summary>
    public sealed partial class CertificateStorageTests
    {
        /// <summary>
        /// The 2000 g checkweigher (e = 1 g, XIII(1)) under OIML R 51 in service: a point's load changed from the 500 g
        /// series load (500 e, 1 e) to 505 g (505 e, 2 e) is judged against the MPE at 505 g, so its reading 2 g below
        /// is on the limit (a warning) and the test passes; it was judged against the 1 g MPE of the load it replaced.
        /// </summary>
        [Fact]
        public async Task A_static_error_of_indication_point_whose_load_is_changed_is_judged_against_the_mpe_at_its_new_load()
        {
            OfTwoKilograms();
            var mediator = await NewCertificateWithMethods();
            Assert.True((await mediator.Send(new SetLegalServicesCommand(new LegalServicesDto(true, false),
                new TolerancesToApplyDto(false, false, false, true, false, false), false))).IsSuccess);
            AwiccOk(await mediator.Send(new PrepareWeightSetsEquipmentCommand()));
            var weights = new[] { 200m, 200m, 100m, 5m }.Select((nominal, i) => WeightId.Create("WS-1", nominal, i + 1).Value).ToArray();
            AwiccOk(await mediator.Send(new SetSelectedWeightSetsCommand { WeightSets = new AwiccSelectedWeightSets { WeightSets = new[] { new WeightSetDto
            {
                WeightSetNumber = "WS-1", Class = WeightSetClass.F1, Type = WeightSetType.OIML, WeightSystem = WeightSystem.Metric,
                Items = weights.Select(w => new WeightSetItemDto { WeightId = w, NominalInGrams = w.Nominal, NominalUnitOfMeasure = MassUnitOfMeasure.Gram }).ToArray()
            } } } }));
            var asFound = new StaticTestProgressStateDto("AsFound", 1, 1);
            AwiccOk(await mediator.Send(new CreateSEOITestCommand(asFound)));
            async Task<PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Aggregates.SEOITest> SEOITestOf() => (await _container.Resolve<ISEOITestRepository>().GetAsync(StaticTestId.Create(CertificateStage.AsFound, 1, 1).Value, CancellationToken.None)).Value;
            var shown = (await SEOITestOf()).Setup.TestLoadList.Single(l => l.Position == 2).Value;
            AwiccOk(await mediator.Send(new SetSEOITestLoadValueCommand(asFound, 2)
            {
                TestLoad = new LoadCandidate { TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(Numeric.Create(505m), shown.Minimum, shown.Maximum), UsedWeights = weights } }
            }));

            // Readings off their loads on both sides: 0, 505 - 2, 1000 + 2 (on their limits), 1500 - 1, 2000 + 1.
            var test = await SEOITestOf();
            foreach (var (indication, offset) in test.Execution.Indications.OrderBy(i => i.Position).Zip(new[] { 0m, -2m, 2m, -1m, 1m }))
                AwiccOk(await mediator.Send(new ConfirmSEOIIndicationCommand(asFound, indication.Id.Id,
                    test.Setup.TestLoadList.Single(l => l.Position == indication.Position).Value.RoundedValue + offset)));

            test = await SEOITestOf();
            Assert.Equal(new (decimal, decimal?, TestResult)[] { (0m, 1m, TestResult.Passed), (505m, 2m, TestResult.Warning), (1000m, 2m, TestResult.Warning),
                    (1500m, 2m, TestResult.Passed), (2000m, 2m, TestResult.Passed) },
                test.Execution.Indications.OrderBy(i => i.Position).Select(i => (test.Setup.TestLoadList.Single(l => l.Position == i.Position).Value.RoundedValue, i.MPE, i.Result)));
            Assert.Equal(TestResult.Passed, test.Results.Result);
        }
    }
}
