using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using NorreRo.Common.Domain.Common.ValueObjects;
using PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Commands.PerformStaticEccentricity;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Queries.GetStaticEccentricity;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.CreateSEOITest;
using PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Commands.SetTestLoadValue;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.PrepareWeightSetsEquipment;
using PRIRONOR.Certificates.AWICC.Application.Context.TestEquipments.Commands.WeightSets.SetSelectedWeightSets;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Shared.Domain.WeightSets.Dto;
using WeightSetClass = PRIRONOR.Certificates.Shared.Enums.WeightSetClass;
using PRIRONOR.Certificates.Shared.Application.Common.Dto;
using PRIRONOR.Certificates.Shared.Domain.Common.Candidates;
using PRIRONOR.Certificates.Shared.Types;
using StaticTestId = PRIRONOR.Certificates.AWICC.Domain.Context.Common.ValueObjects.StaticTestId;
using PRIRONOR.Certificates.AWICC.Domain.Context.SEOI.Contracts;
using PRIRONOR.TD.Contracts.Devices.Enums;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;

namespace Awicc.Tests
{
    public sealed partial class CertificateStorageTests
    {
        /// <summary> Device 42 becomes a 2000 g checkweigher with d = e = 1 g. </summary>
        private void OfTwoKilograms()
        {
            using (var file = File.Create(Path.Combine(_folder, "automaticWeighing", "42.xml")))
                new XmlSerializer(typeof(AutomaticWeighing.Device)).Serialize(file, new AutomaticWeighing.Device
                {
                    AutomaticWeighingType = AutomaticWeighingType.Check, Class = "XIII_1",
                    MassUnitOfMeasure = MassUnitOfMeasure.Gram, SpeedUnitOfMeasure = SpeedUnitOfMeasure.MetersPerMinute, LengthUnitOfMeasure = LengthUnitOfMeasure.Millimeter,
                    Conveyors = new[] { new AutomaticWeighing.Conveyor { Number = 1, Ranges = new[] { new AutomaticWeighing.Range { Number = 1, Capacity = 2000, DValue = 1m, E = 1m } } } },
                    Lanes = new[] { new AutomaticWeighing.Lane { Number = 1 } }
                });
        }

        /// <summary> Its static eccentricity starts at a third of the capacity rounded up, suggested from that third to the capacity. </summary>
        [Fact]
        public async Task The_static_eccentricity_default_load_of_a_2000_g_device_is_a_third_of_its_capacity_rounded_up()
        {
            OfTwoKilograms();
            var mediator = await NewCertificateWithMethods();
            var state = new StaticTestProgressStateDto("AsFound", 1, 1);

            AwiccOk(await mediator.Send(new PerformStaticEccentricityCommand(state)));

            var load = (await mediator.Send(new GetStaticEccentricityTestQuery(state))).Value.Setup.TestLoad.TestLoad;
            Assert.Equal((667m, 2000m / 3, 2000m), (load.RoundedValue, load.Minimum, load.Maximum));
        }

        /// <summary>
        /// The as-left test starts from the as-found test's loads: one the technician changed between series loads (505 g)
        /// is taken over as it is, the series only bounding it (it was taken as its lower bound and then dropped).
        /// </summary>
        [Fact]
        public async Task An_as_left_static_error_of_indication_test_takes_over_a_changed_as_found_load()
        {
            OfTwoKilograms();
            var mediator = await NewCertificateWithMethods();
            // The weight set screen: a set whose weights make up 505 g.
            AwiccOk(await mediator.Send(new PrepareWeightSetsEquipmentCommand()));
            var weights = new[] { 200m, 200m, 100m, 5m }.Select((nominal, i) => WeightId.Create("WS-1", nominal, i + 1).Value).ToArray();
            AwiccOk(await mediator.Send(new SetSelectedWeightSetsCommand { WeightSets = new AwiccSelectedWeightSets { WeightSets = new[] { new WeightSetDto
            {
                WeightSetNumber = "WS-1", Class = WeightSetClass.F1, Type = WeightSetType.OIML, WeightSystem = WeightSystem.Metric,
                Items = weights.Select(w => new WeightSetItemDto { WeightId = w, NominalInGrams = w.Nominal, NominalUnitOfMeasure = MassUnitOfMeasure.Gram }).ToArray()
            } } } }));
            var asFound = new StaticTestProgressStateDto("AsFound", 1, 1);
            AwiccOk(await mediator.Send(new CreateSEOITestCommand(asFound)));
            // The setup screen sends the changed load within the bounds the point shows.
            var shown = (await _container.Resolve<ISEOITestRepository>().GetAsync(StaticTestId.Create(CertificateStage.AsFound, 1, 1).Value, CancellationToken.None))
                .Value.Setup.TestLoadList.Single(l => l.Position == 2).Value;
            AwiccOk(await mediator.Send(new SetSEOITestLoadValueCommand(asFound, 2)
            {
                TestLoad = new LoadCandidate { TestLoad = new TestLoadDto { TestLoad = RangedNumeric.Create(Numeric.Create(505m), shown.Minimum, shown.Maximum), UsedWeights = weights } }
            }));

            AwiccOk(await mediator.Send(new CreateSEOITestCommand(new StaticTestProgressStateDto("AsLeft", 1, 1))));

            var asLeft = (await _container.Resolve<ISEOITestRepository>().GetAsync(StaticTestId.Create(CertificateStage.AsLeft, 1, 1).Value, CancellationToken.None)).Value;
            var load = asLeft.Setup.TestLoadList.Single(l => l.Position == 2).Value;
            Assert.Equal((505m, 500m, 510m), (load.RoundedValue, load.Minimum, load.Maximum));
        }
    }
}
