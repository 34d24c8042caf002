using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ResumeCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetTemperature;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SuspendCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateDynamicTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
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
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.SetSelectedWeightSets;
using PRIRONOR.Certificates.AWICC.Application.Context.Uncertainties.Commands.CalculateUncertainties;
using PRIRONOR.Certificates.AWICC.Domain.Context.Uncertainties.Contracts;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using PRIRONOR.Certificates.Shared.Enums;
using PRIRONOR.Certificates.Shared.Types;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;
using MassUnitOfMeasure = PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure;

namespace AwiccScreens.Tests
{
    /// <summary> The final uncertainties at calibration of a certificate finished in the process that took its static tests, and after a resume. </summary>
    public sealed class UncertaintyAfterResumeTests : IDisposable
    {
        private static readonly WeightId[] Weights = new[] { 5000m, 2000m, 2000m, 1000m, 500m, 200m, 200m, 100m, 50m, 20m, 20m, 10m, 5m, 2m, 2m, 1m }
            .Select((nominal, i) => WeightId.Create("WS-1", nominal, i + 1).Value).ToArray();

        private readonly AwiccHost _first = new AwiccHost();
        private AwiccHost _host;

        public UncertaintyAfterResumeTests() => _host = _first;

        public void Dispose()
        {
            if (_host != _first)
                _host.Dispose();
            _first.Dispose();
        }

        /// <summary> A load of the set's weights, as near the suggested load (else half the capacity) as they come. </summary>
        private static LoadCandidate Load(RangedNumeric suggested)
        {
            var target = suggested.RoundedValue > 0 ? suggested.RoundedValue : suggested.Maximum.Value / 2;
            var used = new List<WeightId>();
            foreach (var w in Weights)
                if (used.Sum(x => x.Nominal) + w.Nominal <= target)
                    used.Add(w);
            return new LoadCandidate { TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(Numeric.Create(used.Sum(x => x.Nominal)), suggested.Minimum,
                suggested.Maximum, suggested.IncrementDeltaStep, suggested.DecrementDeltaStep), UsedWeights = used.ToArray() } };
        }

        private async Task<IEnumerable<(int, decimal)>> Uncertainties()
        {
            AwiccHost.Ok(await _host.Mediator.Send(new CalculateUncertaintiesCommand()));
            return (await _host.Container.Resolve<IUncertaintyRepository>().GetAsMaybeAsync(CancellationToken.None)).Value.Value
                .AtCalibration[NorreRo.Common.Domain.Common.ValueObjects.CertificateStage.AsFound].Select(u => (u.LoadPosition, u.ExpandedUncertainty.Value)).ToList();
        }

        /// <summary>
        /// A two-range device (3000 g d 1 g, 6000 g d 2 g) whose static tests are done, readings a unit off the load on both
        /// sides: the uncertainties at calibration are the same in the process that took the tests and in a new one that
        /// resumed the suspended certificate (the resumed repeatability read back no unrounded standard deviation, so its term was 0,
        /// and d read back as 2.0 rounded U to two places, not one).
        /// </summary>
        [Fact]
        public async Task The_uncertainties_at_calibration_keep_the_repeatability_after_a_resume()
        {
            _first.RegistryDevice(new AutomaticWeighing.Range { Number = 1, Capacity = 3000m, DValue = 1m }, new AutomaticWeighing.Range { Number = 2, Capacity = 6000m, DValue = 2m });
            // The program's folder holds the shipped lookup files, the test load series among them.
            Directory.CreateDirectory(Path.Combine(_first.Root, "LookupFiles"));
            File.Copy(Path.Combine(AppContext.BaseDirectory, "LookupFiles", "TestLoadSeries.xml"), Path.Combine(_first.Root, "LookupFiles", "TestLoadSeries.xml"));
            var m = _host.Mediator;
            await _host.CreateCertificate();
            AwiccHost.Ok(await m.Send(new InitializeMethodSelectionCommand()));
            AwiccHost.Ok(await m.Send(new SetTemperatureRangeCommand(new TemperatureRangeDto
            {
                TemperatureUnitOfMeasure = "°C", TemperatureCoefficient = 0.5m, TemperatureRangeOnSite = RangedNumeric.Create(Numeric.Create(10m))
            })));
            AwiccHost.Ok(await m.Send(new PrepareWeightSetsEquipmentCommand()));
            AwiccHost.Ok(await m.Send(new SetSelectedWeightSetsCommand { WeightSets = new AwiccSelectedWeightSets { WeightSets = new[] { new WeightSetDto
            {
                WeightSetNumber = "WS-1", Class = WeightSetClass.M1, Type = WeightSetType.OIML, WeightSystem = WeightSystem.Metric,
                Items = Weights.Select(w => new WeightSetItemDto
                {
                    WeightId = w, NominalInGrams = w.Nominal, NominalInUoM = w.Nominal, NominalUnitOfMeasure = MassUnitOfMeasure.Gram,
                    ToleranceInGrams = w.Nominal / 20000m, ToleranceInUoM = w.Nominal / 20m, ToleranceUnitOfMeasure = MassUnitOfMeasure.Milligram,
                    UncertaintyInGrams = w.Nominal / 60000m, UncertaintyInUoM = w.Nominal / 60m, UncertaintyUnitOfMeasure = MassUnitOfMeasure.Milligram
                }).ToArray()
            } } } }));
            AwiccHost.Ok(await m.Send(new CreateDynamicTestLoadCommand()));

            var lane = new StaticTestProgressStateDto("AsFound", 1, 1);
            AwiccHost.Ok(await m.Send(new PerformStaticEccentricityCommand(lane)));
            var load = Load((await m.Send(new GetStaticEccentricityTestQuery(lane))).Value.Setup.TestLoad.TestLoad);
            AwiccHost.Ok(await m.Send(new SetStaticEccentricityTestLoadCommand(lane) { TestLoad = load }));
            foreach (var (x, i) in (await m.Send(new GetStaticEccentricityTestQuery(lane))).Value.Execution.Indications.Select((x, i) => (x, i)))
                AwiccHost.Ok(await m.Send(new ConfirmStaticEccentricityIndicationCommand(lane, x.Id, load.TestLoad.TestLoad.RoundedValue + (i % 2 == 0 ? 1m : -1m))));
            AwiccHost.Ok(await m.Send(new CompleteStaticEccentricityTestCommand { State = lane, StaticEccentricityTestDto = (await m.Send(new GetStaticEccentricityTestQuery(lane))).Value }));

            AwiccHost.Ok(await m.Send(new CreateSEOITestCommand(lane)));
            foreach (var point in (await m.Send(new GetSEOITestQuery(lane))).Value.Setup.TestLoadList.Where(l => l.Value.RoundedValue > 0))
                AwiccHost.Ok(await m.Send(new SetSEOITestLoadValueCommand(lane, point.Position) { TestLoad = Load(point.Value) }));
            var eoi = (await m.Send(new GetSEOITestQuery(lane))).Value;
            foreach (var x in eoi.Execution.Indications.Select(x => x.Value))
                AwiccHost.Ok(await m.Send(new ConfirmSEOIIndicationCommand(lane, x.Id,
                    eoi.Setup.TestLoadList.Single(l => l.Position == x.Position).Value.RoundedValue + (x.Position % 2 == 0 ? 2m : -2m))));
            AwiccHost.Ok(await m.Send(new CompleteSEOITestCommand((await m.Send(new GetSEOITestQuery(lane))).Value)));

            foreach (var range in new[] { 1, 2 })
            {
                AwiccHost.Ok(await m.Send(new PerformStaticRepeatabilityCommand(lane, range)));
                load = Load((await m.Send(new GetStaticRepeatabilityTestQuery(lane, range))).Value.Setup.TestLoad.TestLoad);
                AwiccHost.Ok(await m.Send(new SetStaticRepeatabilityTestLoadCommand(lane, range) { TestLoad = load }));
                foreach (var (x, i) in (await m.Send(new GetStaticRepeatabilityTestQuery(lane, range))).Value.Execution.Indications.Select((x, i) => (x, i)))
                    AwiccHost.Ok(await m.Send(new ConfirmStaticRepeatabilityTestIndicationCommand(lane, range, x.Value.Id, load.TestLoad.TestLoad.RoundedValue + (i % 3 - 1) * range * 2m)));
                AwiccHost.Ok(await m.Send(new CompleteStaticRepeatabilityCommand(lane, range)));
            }
            var inOneProcess = await Uncertainties();

            AwiccHost.Ok(await m.Send(new SuspendCertificateCommand()));
            var queued = Assert.Single(_host.Container.Resolve<IArmService>().GetServiceDocumentsByType("AWICC", null, "SN-42", DateTime.Today));
            // The repositories write the certificate file in the background: the suspended run ends before the next starts.
            await Task.Delay(500);
            _host = new AwiccHost(_first.Root);
            AwiccHost.Ok(await _host.Mediator.Send(new ResumeCertificateCommand(queued.DocumentId, queued.FilePath, "AWICC")));

            Assert.Equal(inOneProcess, await Uncertainties());
        }
    }
}
