using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.PerformStaticRepeatability;
using PRIRONOR.Certificates.AWICC.Application.Context.TestLoadCalibrations.Queries.CalculateTestLoadCalibrationResults;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.StaticRepeatability.ValueObjects;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Aggregates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Candidates;
using PRIRONOR.Certificates.AWICC.Domain.Context.TestEquipments.Contracts;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Contracts;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;

namespace Awicc.Tests
{
    /// <summary> The package calibration screen's results, over the certificate stored as in the storage tests. </summary>
    public sealed partial class CertificateStorageTests
    {
        [Fact]
        public async Task The_package_calibration_gives_the_reference_mass_and_its_uncertainty_from_four_ABBA_readings()
        {
            var mediator = await WithPackage();
            // The static repeatability test of the package's range: ten readings alternating by 0.2 g.
            var state = new StaticTestProgressStateDto("AsFound", 1, 1);
            Assert.True((await mediator.Send(new PerformStaticRepeatabilityCommand(state, 1))).IsSuccess);
            var test = (await _container.Resolve<IStaticRepeatabilityRepository>()
                .GetAsync(StaticRepeatabilityTestId.Create(CertificateStage.AsFound, 1, 1, 1).Value, CancellationToken.None)).Value;
            foreach (var (indication, i) in test.Execution.Indications.Select((x, i) => (x, i)))
                Assert.True((await mediator.Send(new ConfirmStaticRepeatabilityTestIndicationCommand(state, 1, indication.Id.Id,
                    test.Setup.TestLoad.Value.RoundedValue + (i % 2) * 0.2m))).IsSuccess);
            // The reference weights (F1, OIML R 111 MPEs): 200 g (3 mg), 50 g (1 mg) and 10 g (0.2 mg).
            WeightSetItemCandidate Weight(int number, decimal nominal, decimal mpe) => new() { Number = number, Nominal = nominal, MassUnitOfMeasure = "g", ToleranceInGrams = mpe };
            var set = new WeightSetCandidate { Number = "WS-1", Type = "OIML", Class = "F1", WeightSystem = "Metric",
                Items = new[] { Weight(1, 200, 0.003m), Weight(2, 50, 0.001m), Weight(3, 10, 0.0002m) } };
            await _container.Resolve<ITestEquipmentRepository>().AddOrUpdateAsync(TestEquipment.Create(new TestEquipmentCandidate
            {
                Id = 42, WeightSetsEquipment = new WeightSetsEquipmentCandidate { WeightSets = new[] { set } }
            }).Value, CancellationToken.None);

            // A, B, B, A: the weights read 260.0 and 260.2 g, the package 262.3 and 262.5 g.
            var results = await mediator.Send(new CalculateTestLoadCalibrationResultsQuery
            {
                ArticleId = "P-1", Stage = "AsFound", LaneNumber = 1, ConveyorNumber = 1, AWIMassUnitOfMeasure = "g", NominalWeight = 260m,
                WeightIds = new[] { WeightId.Create("WS-1", 200, 1).Value, WeightId.Create("WS-1", 50, 2).Value, WeightId.Create("WS-1", 10, 3).Value },
                StandardWeight1 = 260.0m, TestLoad1 = 262.3m, TestLoad2 = 262.5m, StandardWeight2 = 260.2m
            });

            // By hand: gross = 260 + (262.3 + 262.5 - 260.0 - 260.2) / 2 = 262.3 g, net = gross - the 12 g tare. With d = 0.1 g
            // at load and at zero, MPE sum 0.0042 g and s = 0.11 g (the test's, rounded) of 10 readings:
            // u² = 2 · 0.1² / 12 + 0.0042² · (1/3 + 1/27 + 1/48) + 0.11² / 10 = 0.002884 (u = 0.0537), U = 2u = 0.107 → 0.11 g,
            // and the reference weights are given to two decimals (round(|log10 0.107 - 1|)).
            Assert.Equal((262.3m, 250.3m, 0.11m), (results.ReferenceGrossWeight, results.ReferenceNetWeight, results.MeasurementUncertainty));
            var stored = (await _container.Resolve<IUncertaintyRepository>().GetAsMaybeAsync(CancellationToken.None)).Value.Value.ReferenceMass["P-1"];
            Assert.Equal(0.0537, (double)stored.CombinedUncertainty.Value.OriginalValue, 4);
        }
    }
}
