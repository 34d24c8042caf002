using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.ResumeCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SetTemperature;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Commands.SuspendCertificate;
using PRIRONOR.Certificates.AWICC.Application.Context.CertificatesInitialization.Dtos;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.DynamicTestLoad.Commands.CreateDynamicTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.InitializeMethodSelection;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetTestMethods;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TestMethods;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.CompleteStaticEccentricityTest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.PerformStaticEccentricity;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.SetTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetStaticEccentricity;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.CompleteTest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.ConfirmIndication;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.PerformStaticRepeatability;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Commands.SetTestLoad;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticTests.Repeatability.Queries.GetStaticRepeatabilityTest;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Queries.WeightSets.GetSelectedEquipmentWeightSets;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.PrepareWeightSetsEquipment;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.SetSelectedWeightSets;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Commands.SetLegalServices;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.ServicesToPerform;
using PRIRONOR.Certificates.AWICC.Application.Context.MethodSelections.Dtos.TolerancesToApply;
using PRIRONOR.Certificates.Shared.Application.WeightSets.Queries;
using PRIRONOR.Certificates.Shared.Enums;

namespace AwiccScreens.Tests
{
    public sealed class AwiccPoundWalkTests : IDisposable
    {
        private static readonly decimal[] Pounds = { 5m, 2m, 2m, 1m, 0.5m };
        private readonly AwiccHost _first = new AwiccHost();
        private AwiccHost _host;

        public AwiccPoundWalkTests() => _host = _first;

        public void Dispose()
        {
            if (_host != _first)
                _host.Dispose();
            _first.Dispose();
        }

        /// <summary> Device 42 in lb, 10 lb (e 0.005 lb) (a host writes the registry's device as it starts, as the registry gives it to a new process). </summary>
        internal static void PoundDevice(AwiccHost host)
        {
            host.RegistryDevice(new AutomaticWeighing.Range { Number = 1, Capacity = 10m, DValue = 0.005m, E = 0.005m });
            var path = Path.Combine(host.Root, "automaticWeighing", "42.xml");
            File.WriteAllText(path, File.ReadAllText(path).Replace(">Gram<", ">Pound<"));
        }

        /// <summary> A load of the ASTM set's pound pieces (their nominals in grams, as the registry holds them). </summary>
        private static LoadCandidate Load(RangedNumeric suggested, params int[] pieces) => new LoadCandidate
        {
            TestLoad = new TestLoadDto
            {
                TestLoad = RangedNumeric.Create(Numeric.Create(pieces.Sum(i => Pounds[i - 1])), suggested.Minimum, suggested.Maximum, suggested.IncrementDeltaStep, suggested.DecrementDeltaStep),
                UsedWeights = pieces.Select(i => WeightId.Create("LB-1", Pounds[i - 1] * 453.59237m, i).Value).ToArray()
            }
        };

        /// <summary>
        /// A new 10 lb checkweigher (e 0.005 lb) and the registry's ASTM 1 set of pound pieces held in grams: the set is
        /// taken (its class, ASTM 1 as the registry and the class converter name it, was refused by the domain, which
        /// named it Astm1, as not supported; read back, Astm1 was no name of the converter's), the eccentricity (4 lb of two 2 lb pieces)
        /// and repeatability (the 5 lb piece) readings off the load on both sides are judged against R 76 in service, and
        /// the certificate resumed in a new container reads back the set as ASTM 1 in lb and the loads with their pieces.
        /// </summary>
        [Fact]
        public async Task A_checkweigher_in_lb_takes_an_astm_set_of_pound_pieces_and_reads_it_back_on_resume()
        {
            void PoundDevice() => AwiccPoundWalkTests.PoundDevice(_first);
            PoundDevice();
            new DataFolder(_first.Root).WriteList("equipment.xml", "Equipment", new[] { new Equipment
            {
                Id = 3, EquipmentNumber = "LB-1", CertificateNumber = "C-LB-1", EquipmentType = new EquipmentType { Id = 1, Name = "Weight Set" }, CalibrationDueDate = DateTime.Today.AddYears(1),
                Details = "<Details><EquipmentAttribute Name=\"WeightSetType\" Value=\"ASTM\" /><EquipmentAttribute Name=\"Class\" Value=\"ASTM 1\" /><EquipmentAttribute Name=\"WeightSystem\" Value=\"Avoirdupois\" />"
                    + string.Concat(Pounds.Select((lb, i) => $"<WeightDetail Nominal=\"{lb * 453.59237m}\" NominalUom=\"lb\" Order=\"{i + 1}\" Uncertainty=\"{lb / 1000m}\" Tolerance=\"{lb / 500m}\" />")) + "</Details>"
            } });
            var m = _host.Mediator;
            await _host.CreateCertificate();
            AwiccHost.Ok(await m.Send(new InitializeMethodSelectionCommand()));
            Assert.True((await m.Send(new SetLegalServicesCommand(new LegalServicesDto(true, false), new TolerancesToApplyDto(false, false, false, true, false, false), false))).IsSuccess);
            AwiccHost.Ok(await m.Send(new PrepareWeightSetsEquipmentCommand()));
            var offered = (await m.Send(new GetAvailableWeightSetsQuery())).Value;
            AwiccHost.Ok(await m.Send(new SetSelectedWeightSetsCommand { WeightSets = new AwiccSelectedWeightSets { WeightSets = offered } }));

            var lane = new StaticTestProgressStateDto("AsFound", 1, 1);
            AwiccHost.Ok(await m.Send(new PerformStaticEccentricityCommand(lane)));
            AwiccHost.Ok(await m.Send(new SetStaticEccentricityTestLoadCommand(lane) { TestLoad = Load((await m.Send(new GetStaticEccentricityTestQuery(lane))).Value.Setup.TestLoad.TestLoad, 2, 3) }));
            foreach (var (x, reading) in (await m.Send(new GetStaticEccentricityTestQuery(lane))).Value.Execution.Indications.OrderBy(x => x.Position).Zip(new[] { 4.005m, 3.995m, 4.005m, 3.995m, 4.000m }))
                AwiccHost.Ok(await m.Send(new ConfirmStaticEccentricityIndicationCommand(lane, x.Id, reading)));
            AwiccHost.Ok(await m.Send(new CompleteStaticEccentricityTestCommand { State = lane, StaticEccentricityTestDto = (await m.Send(new GetStaticEccentricityTestQuery(lane))).Value }));
            AwiccHost.Ok(await m.Send(new PerformStaticRepeatabilityCommand(lane, 1)));
            AwiccHost.Ok(await m.Send(new SetStaticRepeatabilityTestLoadCommand(lane, 1) { TestLoad = Load((await m.Send(new GetStaticRepeatabilityTestQuery(lane, 1))).Value.Setup.TestLoad.TestLoad, 1) }));
            foreach (var (x, i) in (await m.Send(new GetStaticRepeatabilityTestQuery(lane, 1))).Value.Execution.Indications.Select((x, i) => (x, i)))
                AwiccHost.Ok(await m.Send(new ConfirmStaticRepeatabilityTestIndicationCommand(lane, 1, x.Value.Id, i % 2 == 0 ? 5.005m : 4.990m)));
            AwiccHost.Ok(await m.Send(new CompleteStaticRepeatabilityCommand(lane, 1)));

            AwiccHost.Ok(await m.Send(new SuspendCertificateCommand()));
            var queued = Assert.Single(_host.Container.Resolve<IArmService>().GetServiceDocumentsByType("AWICC", null, "SN-42", DateTime.Today));
            _host = new AwiccHost(_first.Root);
            PoundDevice();
            m = _host.Mediator;
            AwiccHost.Ok(await m.Send(new ResumeCertificateCommand(queued.DocumentId, queued.FilePath, "AWICC")));
            var set = Assert.Single((await m.Send(new GetSelectedEquipmentWeightSetsQuery())).Value.WeightSets.Value);
            Assert.Equal(WeightSetClass.Astm1, set.Class);
            Assert.Equal(Pounds.Select(lb => (lb, MassUnitOfMeasure.Pound)), set.Items.Select(i => (i.NominalInUoM, i.NominalUnitOfMeasure)));
            // 4 lb is 800 e and 5 lb 1000 e: in service 2 e, 0.01 lb. The eccentricity's errors (0.005 lb either side) and
            // largest deviation (0.010 lb) are within it; the repeatability's range 5.005 - 4.990 = 0.015 lb is above it.
            var eccentricity = (await m.Send(new GetStaticEccentricityTestQuery(lane))).Value;
            Assert.Equal((4m, 2, 0.01m, TestResult.Passed), (eccentricity.Setup.TestLoad.TestLoad.RoundedValue, eccentricity.Setup.TestLoad.UsedWeights.Length, eccentricity.Setup.Mpe.RoundedValue, eccentricity.Results.Result));
            var repeatability = (await m.Send(new GetStaticRepeatabilityTestQuery(lane, 1))).Value;
            Assert.Equal((5m, 0.01m, 0.015m, TestResult.Failed), (repeatability.Setup.TestLoad.TestLoad.RoundedValue, repeatability.Setup.Mpe.RoundedValue, repeatability.Results.Range, repeatability.Results.Result));
        }
    }
}
