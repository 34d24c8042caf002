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

        /// <summary>
        /// A 2000 g checkweigher: its five static error-of-indication points (0, 500, 1000, 1500 and 2000 g), the
        /// first three from the Eoi series and the others from the F series, are five distinct loads.
        /// </summary>
        [Fact]
        public async Task The_static_error_of_indication_loads_of_a_2000_g_device_are_five_distinct_loads_up_to_its_capacity()
        {
            OfTwoKilograms();
            var mediator = await NewCertificateWithMethods();

            AwiccOk(await mediator.Send(new CreateSEOITestCommand(new StaticTestProgressStateDto("AsFound", 1, 1))));

            var test = (await _container.Resolve<ISEOITestRepository>().GetAsync(StaticTestId.Create(CertificateStage.AsFound, 1, 1).Value, CancellationToken.None)).Value;
            Assert.Equal(new[] { 0m, 500m, 1000m, 1500m, 2000m }, test.Setup.TestLoadList.OrderBy(l => l.Position).Select(l => l.Value.RoundedValue));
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
    }
}
