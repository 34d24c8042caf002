using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
using PRIRONOR.Certificates.Shared.Services.LMDC;
using PRIRONOR.Certificates.TCC.Application.BuretteDriveCalibration.Dtos;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC;
using PRIRONOR.LARS.Contracts.Exceptions;
using PRIRONOR.TD.Contracts.Clients.DirectConnectProxy;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using Xunit;
using Record = PRIRONOR.LARS.Contracts.DataContracts.DirectConnect.TestOrders.TCC.Record;

namespace Tcc.Tests
{
    /// <summary>
    /// The burette drive's Get Results through the direct connection as the module joins it: the
    /// connected titrator is checked against the certificate's device (the screens' device
    /// configuration request), then the device's result file is fetched and mapped.
    /// </summary>
    public class DirectConnectionJobTests
    {
        internal const string Id = "TECH-001-121326-TCC";

        private static Parameter Value(string name, string type, string value) => new Parameter { Name = name, Type = type, Value = value };

        private static Parameter Records(string name, params Record[] records) =>
            new Parameter { Name = name, Type = "records", Items = records.Select(r => new Item { Record = r }).ToList() };

        private static Record Record(string type, params Parameter[] parameters) =>
            new Record { Type = type, Parameters = new ParametersContainer { Collection = parameters.ToList() } };

        /// <summary> The titrator's piston calibration of a 40 mm stroke at ten positions, each measured 0.001 mm long. </summary>
        private static PdkRoot Result() => new PdkRoot
        {
            Resources = new Resources
            {
                Records = new List<Record>
                {
                    Record("LarsDDrivePistonCalibrationRecord",
                        Value("finished_date_time", "datetime", "2026-12-14T10:00:00Z"),
                        Value("ddrive_sw", "string", "2.1"),
                        Value("titrator_sw", "string", "5.0"),
                        Records("sequence_main_result", Record("LarsDDrivePistonCalibrationParameters",
                            Value("stroke_length", "decfloat", "40"),
                            Value("relative_stroke", "decfloat", "1"),
                            Records("test_point", Enumerable.Range(0, 10).Select(i => Record("LarsDDriveTestPoint",
                                Value("index", "long", i.ToString()),
                                Value("abs_target_position", "decfloat", (4 * (i + 1)).ToString()),
                                Value("test", "long", "1"),
                                Value("measured_position", "decfloat", (4 * (i + 1) + 0.001m).ToString(System.Globalization.CultureInfo.InvariantCulture)))).ToArray())))),
                },
            },
        };

        private static void Write<T>(TccFixture run, string name, T value)
        {
            var file = Path.Combine(run.DataFolder, "directConnect", name);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using var stream = File.Create(file);
            new XmlSerializer(typeof(T)).Serialize(stream, value);
        }

        /// <summary> A new certificate for the registry's device 42 (the host's create request). </summary>
        internal static async Task Create(TccFixture run)
        {
            var created = await run.Container.Resolve<MediatR.IMediator>().Send(new NorreRo.Engine.Application.Commands.CreateCertificateCommand
            {
                CreateCertificateData = new NorreRo.Engine.Application.Commands.CreateCertificateCandidate
                {
                    CertificateId = Id, CertificateCode = "TCC", ServiceOrder = "SO", ServiceProvider = "SP",
                    ArmDevice = new PRIRONOR.Certificates.Common.ArmService.Device
                    {
                        Id = 42, CustomerId = 7, ModelName = "EVA V1", SerialNumber = "SN-1", SystemName = "Lab", Manufacturer = "Maker",
                        Customer = new PRIRONOR.Certificates.Common.ArmService.Customer { Id = 7, LocationNumber = "L1", Name = "Customer", Address1 = "Street 1" }
                    }
                }
            });
            Assert.True(created.IsSuccess);
        }

        [Fact]
        public async Task A_titrator_reporting_its_maker_and_unit_is_accepted_and_its_result_fetched_once_the_device_wrote_it()
        {
            using var run = new TccFixture();
            File.WriteAllText(Path.Combine(run.DataFolder, "devices.xml"),
                "<Devices><Device><Id>42</Id><CustomerId>7</CustomerId><ModelName>EVA V1</ModelName><SerialNumber>SN-1</SerialNumber><Manufacturer>Maker</Manufacturer>" +
                "<DeviceConfigurationWeighingData><D1>0</D1><Ranges>0</Ranges><UnitOfMeasure>mL</UnitOfMeasure></DeviceConfigurationWeighingData></Device></Devices>");
            await Create(run);
            Write(run, "connectedDevice.xml", new ConnectedDeviceObject { DeviceHashcode = "H1", SerialNumber = "SN-1", ModelName = "EVA V1", Manufacturer = "MAKER", UnitOfMeasure = "mL" });
            var proxy = new DirectConnectionProxy(new DirectConnectProxyClientFactory(new DataFolder(run.DataFolder)),
                new NorreRo.TCC.Lars.DeviceConfigurationProvider(run.Container.Resolve<PRIRONOR.Certificates.DDD.Core.Application.Base.IRequestCourier>(), Castle.Core.Logging.NullLogger.Instance),
                run.Container.Resolve<ICertificateConfigurationRepository>(), run.Container.Resolve<PRIRONOR.TypeMapping.ITypeMapper>(), Castle.Core.Logging.NullLogger.Instance);

            await Assert.ThrowsAsync<DirectConnectUnavailableException>(() => proxy.GetTestOrderResult<PdkRoot, BuretteDriveLarsDto>(default));
            Write(run, Path.Combine("testResults", Id + ".xml"), Result());
            var fetched = (await proxy.GetTestOrderResult<PdkRoot, BuretteDriveLarsDto>(default)).Value;

            Assert.Equal("2.1", fetched.Info.SoftwareVersion);
            Assert.Equal(40m, fetched.CalculationSettings.StrokeLength);
            Assert.Equal(10, fetched.Measurements.Items.Count);
            Assert.Equal((40m, 40.001m), (fetched.Measurements.Items.Last().NominalValue, fetched.Measurements.Items.Last().Value.Value));
        }
    }
}
