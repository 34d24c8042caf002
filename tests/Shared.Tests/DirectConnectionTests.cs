using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Castle.Core.Logging;
using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
using PRIRONOR.Certificates.Shared.Application.LMDC.Models;
using PRIRONOR.Certificates.Shared.Services.LMDC;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect;
using PRIRONOR.LARS.Contracts.Exceptions;
using PRIRONOR.TD.Contracts.Clients.DirectConnectProxy;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using PRIRONOR.TypeMapping;
using Xunit;

namespace Shared.Tests
{
    public class DirectConnectionTests : IDisposable
    {
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "dc-" + Guid.NewGuid().ToString("N"));

        [Fact]
        public async Task Readings_come_only_from_the_device_under_test()
        {
            Write("connectedDevice.xml", new ConnectedDeviceObject { DeviceHashcode = "H1", Manufacturer = "ACME", ModelName = "X1", SerialNumber = "S-9", UnitOfMeasure = "KG" });
            Write("indication.xml", new IndicationObject { IndicationValue = 12.5m, StabilityIndicator = true });

            var matching = Proxy(new WeighingDeviceConfiguration("s-9", "x1", "acme", "kg"));
            var reading = await matching.GetCurrentIndication(CancellationToken.None);
            Assert.Equal(12.5m, reading.Value.Indication);
            Assert.True(reading.Value.IsReadingStable);

            var other = Proxy(new WeighingDeviceConfiguration("S-10", "X1", "ACME", "kg"));
            await Assert.ThrowsAsync<DeviceNotMatchDeviceUnderTestException>(() => other.GetCurrentIndication(CancellationToken.None));
        }

        [Fact]
        public async Task Without_a_reachable_proxy_the_connection_is_unavailable()
        {
            var proxy = Proxy(new WeighingDeviceConfiguration("S-9", "X1", "ACME", "kg"));
            await Assert.ThrowsAsync<DirectConnectUnavailableException>(() => proxy.GetCurrentIndication(CancellationToken.None));
        }

        private DirectConnectionProxy Proxy(WeighingDeviceConfiguration configuration) =>
            new DirectConnectionProxy(new DirectConnectProxyClientFactory(new DataFolder(_folder)), new Configuration(configuration),
                new Configuration(configuration), new NoMapper(), NullLogger.Instance);

        private void Write<T>(string name, T value)
        {
            Directory.CreateDirectory(Path.Combine(_folder, "directConnect"));
            using var stream = File.Create(Path.Combine(_folder, "directConnect", name));
            new XmlSerializer(typeof(T)).Serialize(stream, value);
        }

        public void Dispose()
        {
            if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
        }

        private sealed class Configuration : IWeighingDeviceConfigurationRepository, ICertificateConfigurationRepository
        {
            private readonly WeighingDeviceConfiguration _configuration;

            public Configuration(WeighingDeviceConfiguration configuration) => _configuration = configuration;

            public Task<WeighingDeviceConfiguration> GetWeighingDeviceConfigurationAsync(CancellationToken cancellationToken) => Task.FromResult(_configuration);

            public Task<string> GetCertificateId(CancellationToken cancellationToken) => Task.FromResult("C-1");
        }

        private sealed class NoMapper : ITypeMapper
        {
            public TResult Map<TSource, TResult>(TSource source) => throw new NotSupportedException();

            public TResult Map<TSource, TResult>(TSource source, TResult initial) => throw new NotSupportedException();
        }
    }
}
