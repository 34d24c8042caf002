using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EngineWalk;
using NorreRo.AWICC.Workflow;
using NorreRo.Common.Domain.Common.ValueObjects;
using NorreRo.Engine.Workflow;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetTemperature;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateDynamicTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetLegalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.CompleteStaticEccentricityTest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.PerformStaticEccentricity;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetStaticEccentricity;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.CompleteTest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.CreateSEOITest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetTestLoadValue;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Queries.GetSEOITest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.CompleteTest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.PerformStaticRepeatability;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetStaticRepeatabilityTest;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.PrepareWeightSetsEquipment;
using PRIRONOR.Certificates.AWICC.Application.Context.Uncertainties.Commands.CalculateUncertainties;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Contracts;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.SetSelectedWeightSets;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;
using MassUnitOfMeasure = PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure;

namespace AwiccScreens.Tests
{
    public sealed partial class AwiccWalkTests
    {
        private static readonly StaticTestProgressStateDto Lane1 = new StaticTestProgressStateDto("AsFound", 1, 1);

        /// <summary> The selected F1 weight set: 500 g, 200 g (two), 100 g and 50 g. </summary>
        private static readonly WeightId[] Weights =
            new[] { 500m, 200m, 200m, 100m, 50m }.Select((nominal, i) => WeightId.Create("WS-1", nominal, i + 1).Value).ToArray();

        /// <summary> The weights the technician puts on for each load. </summary>
        private static WeightId[] WeightsOf(decimal load) => load switch
        {
            150m => new[] { Weights[3], Weights[4] },
            300m => new[] { Weights[1], Weights[3] },
            450m => new[] { Weights[1], Weights[2], Weights[4] },
            600m => new[] { Weights[0], Weights[3] },
            _ => Array.Empty<WeightId>()
        };

        private static string Of(System.Collections.Generic.IEnumerable<WeightId> weights) => string.Join(" ", weights.Select(w => $"{w.WeightSetNumber}/{w.Nominal:0.###}/{w.WeightNo}"));

        /// <summary> A load of weights within the suggested range the screen shows. </summary>
        private static LoadCandidate Weighed(decimal load, RangedNumeric suggested) => new LoadCandidate
        {
            TestLoad = new TestLoadDto
            {
                TestLoad = RangedNumeric.Create(Numeric.Create(load), suggested.Minimum, suggested.Maximum, suggested.IncrementDeltaStep, suggested.DecrementDeltaStep),
                UsedWeights = WeightsOf(load)
            }
        };

        /// <summary> The static tests' screens: loads made of the selected weights, readings off nominal on both sides. </summary>
        private async Task RunStaticTests(decimal[] repeatabilityReadings)
        {
            AwiccHost.Ok(await _host.Mediator.Send(new PerformStaticEccentricityCommand(Lane1)));
            var suggested = (await _host.Mediator.Send(new GetStaticEccentricityTestQuery(Lane1))).Value.Setup.TestLoad.TestLoad;
            AwiccHost.Ok(await _host.Mediator.Send(new SetStaticEccentricityTestLoadCommand(Lane1) { TestLoad = Weighed(300m, suggested) }));
            var eccentricity = (await _host.Mediator.Send(new GetStaticEccentricityTestQuery(Lane1))).Value;
            foreach (var (indication, reading) in eccentricity.Execution.Indications.OrderBy(x => x.Position).Zip(new[] { 300.0m, 300.1m, 299.9m, 300.2m, 299.8m }))
                AwiccHost.Ok(await _host.Mediator.Send(new ConfirmStaticEccentricityIndicationCommand(Lane1, indication.Id, reading)));
            AwiccHost.Ok(await _host.Mediator.Send(new CompleteStaticEccentricityTestCommand
            {
                State = Lane1, StaticEccentricityTestDto = (await _host.Mediator.Send(new GetStaticEccentricityTestQuery(Lane1))).Value
            }));

            AwiccHost.Ok(await _host.Mediator.Send(new CreateSEOITestCommand(Lane1)));
            foreach (var point in (await _host.Mediator.Send(new GetSEOITestQuery(Lane1))).Value.Setup.TestLoadList.Where(l => l.Value.RoundedValue > 0))
                AwiccHost.Ok(await _host.Mediator.Send(new SetSEOITestLoadValueCommand(Lane1, point.Position) { TestLoad = Weighed(point.Value.RoundedValue, point.Value) }));
            var eoi = (await _host.Mediator.Send(new GetSEOITestQuery(Lane1))).Value;
            foreach (var indication in eoi.Execution.Indications.Select(x => x.Value))
                AwiccHost.Ok(await _host.Mediator.Send(new ConfirmSEOIIndicationCommand(Lane1, indication.Id,
                    eoi.Setup.TestLoadList.Single(l => l.Position == indication.Position).Value.RoundedValue + (indication.Position % 2 == 0 ? 0.1m : -0.1m))));
            AwiccHost.Ok(await _host.Mediator.Send(new CompleteSEOITestCommand((await _host.Mediator.Send(new GetSEOITestQuery(Lane1))).Value)));

            AwiccHost.Ok(await _host.Mediator.Send(new PerformStaticRepeatabilityCommand(Lane1, 1)));
            suggested = (await _host.Mediator.Send(new GetStaticRepeatabilityTestQuery(Lane1, 1))).Value.Setup.TestLoad.TestLoad;
            AwiccHost.Ok(await _host.Mediator.Send(new SetStaticRepeatabilityTestLoadCommand(Lane1, 1) { TestLoad = Weighed(300m, suggested) }));
            await ConfirmRepeatability(repeatabilityReadings);
        }

        private async Task ConfirmRepeatability(decimal[] readings)
        {
            var repeatability = (await _host.Mediator.Send(new GetStaticRepeatabilityTestQuery(Lane1, 1))).Value;
            foreach (var (indication, reading) in repeatability.Execution.Indications.OrderBy(x => x.Value.Position).Where(x => !x.State.ConfirmationState.Confirmed).Zip(readings))
                AwiccHost.Ok(await _host.Mediator.Send(new ConfirmStaticRepeatabilityTestIndicationCommand(Lane1, 1, indication.Value.Id, reading)));
        }

        /// <summary>
        /// A new certificate whose static tests weigh loads made of the selected F1 weights, with readings above and below
        /// the load: the eccentricity and error-of-indication tests done and half the repeatability readings taken, it is
        /// suspended on the progress screen and resumed in a new container; the loads (with their weights), readings and
        /// results read back, and the technician takes the other readings and completes the repeatability test.
        /// </summary>
        [Fact]
        public async Task The_static_tests_weighed_loads_readings_and_results_come_back_on_resume_and_the_repeatability_goes_on()
        {
            // The program's folder holds the shipped lookup files, the test load series among them.
            Directory.CreateDirectory(Path.Combine(_first.Root, "LookupFiles"));
            File.Copy(Path.Combine(AppContext.BaseDirectory, "LookupFiles", "TestLoadSeries.xml"), Path.Combine(_first.Root, "LookupFiles", "TestLoadSeries.xml"));
            var window = _runtime.Window;
            var run = Factory().CreateAndRunCertificate(new CreateCertificateRequest { ArmDevice = Checkweigher, CertificateCode = "AWICC", ServiceProvider = "SP-1" }, CancellationToken.None);
            var navigation = _runtime.Last;
            var state = _runtime.Hook.GetState<AwiccWorkflowState>();
            AwiccHost.Ok(await _host.Mediator.Send(new InitializeMethodSelectionCommand()));
            Assert.True((await _host.Mediator.Send(new SetLegalServicesCommand(new LegalServicesDto(true, false),
                new TolerancesToApplyDto(false, false, false, true, false, false), false))).IsSuccess);
            AwiccHost.Ok(await _host.Mediator.Send(new SetTemperatureRangeCommand(new TemperatureRangeDto
            {
                TemperatureUnitOfMeasure = "°C", TemperatureCoefficient = 0.5m, TemperatureRangeOnSite = RangedNumeric.Create(Numeric.Create(10m))
            })));
            AwiccHost.Ok(await _host.Mediator.Send(new PrepareWeightSetsEquipmentCommand()));
            AwiccHost.Ok(await _host.Mediator.Send(new SetSelectedWeightSetsCommand { WeightSets = new AwiccSelectedWeightSets { WeightSets = new[] { new WeightSetDto
            {
                WeightSetNumber = "WS-1", Class = WeightSetClass.F1, Type = WeightSetType.OIML, WeightSystem = WeightSystem.Metric,
                // As the user's weight sets give them: nominal in grams, the class's MPE (OIML R 111, F1) and uncertainty a unit finer.
                Items = Weights.Select(w => new WeightSetItemDto
                {
                    WeightId = w, NominalInGrams = w.Nominal, NominalInUoM = w.Nominal, NominalUnitOfMeasure = MassUnitOfMeasure.Gram,
                    ToleranceInGrams = w.Nominal / 200000m, ToleranceInUoM = w.Nominal / 200m, ToleranceUnitOfMeasure = MassUnitOfMeasure.Milligram,
                    UncertaintyInGrams = w.Nominal / 600000m, UncertaintyInUoM = w.Nominal / 600m, UncertaintyUnitOfMeasure = MassUnitOfMeasure.Milligram
                }).ToArray()
            } } } }));
            AwiccHost.Ok(await _host.Mediator.Send(new CreateDynamicTestLoadCommand()));
            await AddArticle("A-1");
            await navigation.Next(9);
            Assert.Equal(("PROGRESS", "AsFound"), (window.Current, await Stage()));

            await RunStaticTests(new[] { 300.1m, 299.9m, 300.0m, 300.2m, 299.8m });
            var eccentricity = (await _host.Mediator.Send(new GetStaticEccentricityTestQuery(Lane1))).Value;
            var eoi = (await _host.Mediator.Send(new GetSEOITestQuery(Lane1))).Value;
            await navigation.Hub.SuspendWorkflow();
            Assert.Equal(WorkflowResult.Suspended, await _runtime.Certificate);
            await run;

            _host = new AwiccHost(_first.Root);
            _runtime.Host = _host;
            window = _runtime.Window = new WizardWindow();
            run = Factory().ResumeAndRunCertificate(new ResumeCertificateRequest
            {
                ArmDevice = Checkweigher, CertificateId = state.CertificateId, CertificateCode = "AWICC", CertificatePath = Queued().FilePath
            }, CancellationToken.None);
            navigation = _runtime.Last;
            for (var moves = 0; window.Current != "PROGRESS" && moves < 10; moves++)
                await navigation.Next();
            Assert.Equal(("PROGRESS", "AsFound"), (window.Current, await Stage()));

            var eccentricityBack = (await _host.Mediator.Send(new GetStaticEccentricityTestQuery(Lane1))).Value;
            Assert.True(eccentricityBack.Completed);
            Assert.Equal((300m, Of(WeightsOf(300m))), (eccentricityBack.Setup.TestLoad.TestLoad.RoundedValue, Of(eccentricityBack.Setup.TestLoad.UsedWeights)));
            Assert.Equal(eccentricity.Execution.Indications.Select(x => (x.Position, x.Value.RoundedValue, x.Confirmed, x.DeviationFromCenter, x.ErrorFromLoad, x.Result)),
                eccentricityBack.Execution.Indications.Select(x => (x.Position, x.Value.RoundedValue, x.Confirmed, x.DeviationFromCenter, x.ErrorFromLoad, x.Result)));
            // 300 g is 3000 e: OIML R 76 in service 2 x 1.5 e = 0.3 g; the largest deviation from the centre reading 0.2 g.
            Assert.Equal((0.3m, 0.2m, eccentricity.Results.Result), (eccentricityBack.Setup.Mpe.RoundedValue, eccentricityBack.Results.MaximumDeviation, eccentricityBack.Results.Result));

            var eoiBack = (await _host.Mediator.Send(new GetSEOITestQuery(Lane1))).Value;
            Assert.True(eoiBack.Completed);
            Assert.Equal(new[] { (1, 0m, ""), (2, 150m, Of(WeightsOf(150m))), (3, 300m, Of(WeightsOf(300m))), (4, 450m, Of(WeightsOf(450m))), (5, 600m, Of(WeightsOf(600m))) },
                eoiBack.Setup.TestLoadList.OrderBy(l => l.Position).Select(l => (l.Position, l.Value.RoundedValue, Of(l.WeightIds))));
            // In service: 0 g 1 e, 150 g (1500 e) 2 e, 300 to 600 g 3 e.
            Assert.Equal(new decimal?[] { 0.1m, 0.2m, 0.3m, 0.3m, 0.3m }, eoiBack.Execution.Indications.OrderBy(x => x.Value.Position).Select(x => x.Value.MPE));
            Assert.Equal(eoi.Execution.Indications.Select(x => (x.Value.Position, x.Value.Value.RoundedValue, x.Value.Error, x.Value.MPE, x.Value.Result)),
                eoiBack.Execution.Indications.Select(x => (x.Value.Position, x.Value.Value.RoundedValue, x.Value.Error, x.Value.MPE, x.Value.Result)));

            var repeatability = (await _host.Mediator.Send(new GetStaticRepeatabilityTestQuery(Lane1, 1))).Value;
            Assert.Equal((300m, Of(WeightsOf(300m))), (repeatability.Setup.TestLoad.TestLoad.RoundedValue, Of(repeatability.Setup.TestLoad.UsedWeights)));
            // The load's weights (their thumbnail) are read back from the selected set.
            var weights = (await _host.Mediator.Send(new GetWeightsQuery { WeightIds = repeatability.Setup.TestLoad.UsedWeights })).Value;
            Assert.Equal(new[] { (200m, 2), (100m, 4) }, weights.Select(w => (w.NominalInGrams, w.WeightId.WeightNo)));
            Assert.Equal(new[] { 300.1m, 299.9m, 300.0m, 300.2m, 299.8m }, repeatability.Execution.Indications.Where(x => x.State.ConfirmationState.Confirmed)
                .OrderBy(x => x.Value.Position).Select(x => x.Value.Value.RoundedValue));

            // Ten readings 300.1 299.9 300.0 300.2 299.8 300.1 299.9 300.0 300.1 299.9: mean 300.0, range 0.4,
            // s = sqrt(0.14 / 9) = 0.1247, one place finer than the 0.1 g readings; the range is above the 0.3 g MPE (R 76): failed.
            await ConfirmRepeatability(new[] { 300.1m, 299.9m, 300.0m, 300.1m, 299.9m });
            AwiccHost.Ok(await _host.Mediator.Send(new CompleteStaticRepeatabilityCommand(Lane1, 1)));
            var done = (await _host.Mediator.Send(new GetStaticRepeatabilityTestQuery(Lane1, 1))).Value;
            Assert.Equal((true, 0.4m, 0.12m, TestResult.Failed), (done.IsCompleted, done.Results.Range, done.Results.StandardDeviation, done.Results.Result));

            // The final screen's uncertainties at calibration (the temperature difference setting unset: no convection term).
            // At 300 g: d/sqrt(12) at load and at zero, eccentricity 0.2/(2 sqrt(3)), repeatability s = 0.1247, weights'
            // MPE (1 + 0.5 mg)/sqrt(3) and buoyancy; combined 0.1434, k = 2: 0.29 g.
            AwiccHost.Ok(await _host.Mediator.Send(new CalculateUncertaintiesCommand()));
            var uncertainties = (await _host.Container.Resolve<IUncertaintyRepository>().GetAsMaybeAsync(CancellationToken.None)).Value.Value
                .AtCalibration[NorreRo.Common.Domain.Common.ValueObjects.CertificateStage.AsFound];
            Assert.Equal((5, 0.29m), (uncertainties.Count, uncertainties.Single(u => u.LoadPosition == 3).ExpandedUncertainty.Value));
        }
    }
}
