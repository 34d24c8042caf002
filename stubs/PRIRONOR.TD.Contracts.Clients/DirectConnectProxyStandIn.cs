// Stand-in for the direct-connect proxy of the PRIRONOR.TD.Contracts library and its client (the
// proxy server and the device under test are not available here): an in-process client over the
// folder "directConnect" in the data folder named by the appSettings key "td:DataFolder".
// connectedDevice.xml describes the connected device and indication.xml its current indication;
// electricalConfiguration.xml and testLoadsConfiguration.xml are the device's configuration files;
// test orders sent are written to testOrders/, and the device's results are read from
// testResults/<certificate id or test name>.xml; while the device has written no result for a
// certificate, its result request gets no reply. Without the folder no proxy is reachable.
using System;
using System.IO;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Castle.Core.Logging;
using PRIRONOR.LARS.Contracts.Clients.DirectConnect;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect;
using PRIRONOR.TD.Contracts.Clients.StandIns;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Clients.DirectConnectProxy
{
    public interface IDirectConnectProxyClient : IDirectConnectClient
    {
        /// <summary>False once the client can no longer reach the proxy.</summary>
        bool IsAvailable { get; }
    }

    public class DirectConnectProxyClientFactory : IServiceClientFactory<IDirectConnectProxyClient>
    {
        private readonly DataFolder _folder;

        public DirectConnectProxyClientFactory() : this(DataFolder.FromSettings()) { }

        public DirectConnectProxyClientFactory(DataFolder folder)
        {
            _folder = folder ?? throw new ArgumentNullException(nameof(folder));
        }

        public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }

        public ILogger Logger { get; set; } = NullLogger.Instance;

        public IDirectConnectProxyClient CreateClient(Uri serviceUri, Binding binding = null) => CreateClient();

        /// <summary>A client, or null when no proxy is reachable.</summary>
        public IDirectConnectProxyClient CreateClient()
        {
            var client = new DirectConnectProxyClientStandIn(_folder);
            return client.IsAvailable ? client : null;
        }

        public void ReleaseClient(IDirectConnectProxyClient client)
        {
        }
    }

    public class DirectConnectProxyClientStandIn : IDirectConnectProxyClient
    {
        private readonly string _path;

        public DirectConnectProxyClientStandIn(DataFolder folder)
        {
            _path = (folder ?? throw new ArgumentNullException(nameof(folder))).File("directConnect");
        }

        public bool IsAvailable => Directory.Exists(_path);

        private string FilePath(string name) => Path.Combine(_path, name);

        private T Read<T>(string name) where T : class
        {
            var file = FilePath(name);
            if (!File.Exists(file)) return null;
            using (var stream = File.OpenRead(file))
                return (T) new XmlSerializer(typeof(T)).Deserialize(stream);
        }

        private string ConnectedHashcode() => Read<ConnectedDeviceObject>("connectedDevice.xml")?.DeviceHashcode;

        private MiracalMessageReply FileReply(string name)
        {
            var file = FilePath(name);
            return new MiracalMessageReply
            {
                Header = new MiracalMessageHeader { DeviceHashcode = ConnectedHashcode() },
                DataStream = File.Exists(file) ? new MemoryStream(File.ReadAllBytes(file)) : null
            };
        }

        private async Task<TestOrderMessageReply> Store(string name, Stream data, CancellationToken cancellationToken)
        {
            Directory.CreateDirectory(FilePath("testOrders"));
            using (var file = File.Create(FilePath(Path.Combine("testOrders", name + ".xml"))))
                await data.CopyToAsync(file, cancellationToken).ConfigureAwait(false);
            return new TestOrderMessageReply
            {
                ReplyObject = new TestOrderReply { DeviceHashcode = ConnectedHashcode(), StatusCode = "Received", TimeStamp = DateTime.UtcNow.ToString("o") }
            };
        }

        private static Task<T> Answer<T>(Func<T> read, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            return Task.FromResult(read());
        }

        public Task<ConnectedDeviceObject> GetConnectedDeviceObjectAsync(CancellationToken cancellationToken) =>
            Answer(() => Read<ConnectedDeviceObject>("connectedDevice.xml"), cancellationToken);

        public Task<IndicationObject> GetIndicationObjectAsync(CancellationToken cancellationToken) =>
            Answer(() =>
            {
                var indication = Read<IndicationObject>("indication.xml");
                if (indication != null) indication.DeviceHashcode = ConnectedHashcode();
                return indication;
            }, cancellationToken);

        public Task<MiracalMessageReply> GetElectricalCongifurationFileAsync(MiracalConfigParam param, CancellationToken cancellationToken) =>
            Answer(() => FileReply("electricalConfiguration.xml"), cancellationToken);

        public Task<MiracalMessageReply> GetTestLoadsCongifurationFileAsync(MiracalConfigParam param, CancellationToken cancellationToken) =>
            Answer(() => FileReply("testLoadsConfiguration.xml"), cancellationToken);

        public Task<TestOrderMessageReply> SendTestOrderFileAsync(TestOrderMessage message, CancellationToken cancellationToken) =>
            Store("testOrder", message.DataStream, cancellationToken);

        public Task<TestOrderMessageReply> SendTestOrderFileExAsync(TestOrderMessageEx message, CancellationToken cancellationToken) =>
            Store(message.Header.TestName, message.DataStream, cancellationToken);

        /// <summary>No reply (null) while the result file is not there yet: there is no result to send.</summary>
        public Task<MiracalMessageReply> GetTestResultsFileAsync(MiracalTestResultMessageInput input, CancellationToken cancellationToken) =>
            Answer(() => File.Exists(FilePath(Path.Combine("testResults", input.CertificateId + ".xml")))
                ? FileReply(Path.Combine("testResults", input.CertificateId + ".xml")) : null, cancellationToken);

        public Task<MiracalMessageReply> DiscardTestOrderAsync(SingleStringParam testName, CancellationToken cancellationToken) =>
            Answer(() =>
            {
                var order = FilePath(Path.Combine("testOrders", testName.Value + ".xml"));
                if (File.Exists(order)) File.Delete(order);
                return FileReply(Path.Combine("testResults", testName.Value + ".xml"));
            }, cancellationToken);
    }
}
