using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using NorreRo.Core;
using NorreRo.CwPv.Calculations;
using NorreRo.CwPv.Models;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.Certificates.Common.IoC;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Classic.Tests;
using Xunit;
using AutomaticWeighing = PRIRONOR.TD.Contracts.Devices.AutomaticWeighing;

namespace Models.Tests
{
    public class CwPvCertificateTests
    {
        /// <summary>
        /// The checkweigher verification as its certificates.xml item starts it: linearity readings
        /// entered with their results, the certificate completed and read back, and the device's
        /// specification handing the linearity test loads on to its next verification. The weighing
        /// configuration comes from the device service's first conveyor.
        /// </summary>
        [Fact]
        public void A_completed_verification_is_read_back_and_its_linearity_loads_start_the_next_one()
        {
            var item = ClassicHost.Item("CWPV");
            Assert.Equal("Final", item.Screens.Items.Last().Name);
            var deviceId = (int)(DateTime.UtcNow.Ticks % 1000000000);
            WriteConveyor(deviceId);
            var certificate = Start(item, deviceId);
            var configuration = certificate.Device.StoredDevice.DeviceConfigurationWeighingData;
            Assert.Equal(new decimal?[] { 1000, 3000 }, new[] { configuration.Capacity1, configuration.Capacity2 });
            Assert.Equal(new decimal?[] { 0.5m, 1m, 5m, 10m }, new[] { configuration.D1, configuration.D2, configuration.E1, configuration.E2 });
            Assert.Equal(2, configuration.Ranges);
            Assert.Equal(new[] { "OIMLClassIII", "g" }, new[] { configuration.InstrumentType, configuration.UnitOfMeasure });
            Assert.False(certificate.Specification.ShouldUse);
            Assert.All(Proxy.Current.Get<ILinearityCalculations>().GetDefaultTestLoads(certificate), x => Assert.Equal(0, x.Load));

            var test = new LinearityTest { Order = 1 };
            test.Readings.Add(new LinearityReading { TestPoint = 0, TestLoad = 200d, Value = 200.5, Deviation = 0.5, Result = IndicationResult.Pass });
            test.Readings.Add(new LinearityReading { TestPoint = 1, TestLoad = 500d, Value = 502d, Deviation = 2d, Result = IndicationResult.Fail });
            test.Result = IndicationResult.Fail;
            certificate.Linearity.Tests.Add(test);
            certificate.Remarks = "Belt worn";
            certificate.Complete = true;
            certificate.SaveSpecification();

            var reloaded = ClassicHost.Reloaded<CwPvCertificate>(certificate);
            Assert.True(reloaded.Complete);
            Assert.Equal("Belt worn", reloaded.Remarks);
            var readings = reloaded.Linearity.Tests.Single().Readings;
            Assert.Equal(new double?[] { 200.5, 502 }, readings.Select(x => (double?)x.Value));
            Assert.Equal(IndicationResult.Fail, reloaded.Linearity.Tests.Single().Result);

            var next = Start(item, deviceId);
            Assert.True(next.Specification.ShouldUse);
            var loads = Proxy.Current.Get<ILinearityCalculations>().GetDefaultTestLoads(next);
            Assert.Equal(new double?[] { 200, 500, 0, 0, 0 }, loads.Select(x => x.Load));
        }

        /// <summary> The device service's checkweigher of class XIII(1) in g: one conveyor of the given ranges (1000 g / 0.5 g / e 5 g and 3000 g / 1 g / e 10 g when none). </summary>
        internal static void WriteConveyor(int deviceId, params AutomaticWeighing.Range[] ranges)
        {
            var file = DataFolder.FromSettings().File(Path.Combine("automaticWeighing", deviceId + ".xml"));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var stream = File.Create(file))
                new XmlSerializer(typeof(AutomaticWeighing.Device)).Serialize(stream, new AutomaticWeighing.Device
                {
                    Class = "XIII(1)",
                    MassUnitOfMeasure = PRIRONOR.TD.Contracts.Devices.Enums.MassUnitOfMeasure.Gram,
                    Conveyors = new[]
                    {
                        new AutomaticWeighing.Conveyor
                        {
                            Number = 1,
                            InstrumentType = PRIRONOR.TD.Contracts.Devices.Enums.InstrumentType.OIMLClassIII,
                            Ranges = ranges.Length > 0 ? ranges : new[]
                            {
                                new AutomaticWeighing.Range { Number = 1, Capacity = 1000, DValue = 0.5m, E = 5 },
                                new AutomaticWeighing.Range { Number = 2, Capacity = 3000, DValue = 1, E = 10 },
                            },
                        },
                    },
                });
        }

        internal static CwPvCertificate Start(CertificateItem item, int deviceId)
        {
            var certificate = ClassicHost.Certificate<CwPvCertificate>(item);
            certificate.Name = item.Name;
            certificate.Code = item.Code;
            certificate.RegisterStartCode("CWPV", false);
            certificate.LoadDsmDevice(new Device
            {
                Id = deviceId, SerialNumber = "CW-" + deviceId, ModelName = "C33", ModelType = "Checkweigher",
                Customer = new Customer { Id = 3, LocationNumber = "L-3", Name = "Bakery" },
            }, true);
            return certificate;
        }
    }
}
