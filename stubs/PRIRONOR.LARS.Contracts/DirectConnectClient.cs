// Stand-in for the PRIRONOR.LARS.Contracts client library (not served by any registry): the
// operations of the direct-connect service, through which the service tool talks to the device
// under test. The TD direct-connect proxy client (PRIRONOR.TD.Contracts.Clients stand-in) serves them.
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect;

namespace PRIRONOR.LARS.Contracts.Clients.DirectConnect
{
    public interface IDirectConnectClient
    {
        Task<ConnectedDeviceObject> GetConnectedDeviceObjectAsync(CancellationToken cancellationToken);

        Task<IndicationObject> GetIndicationObjectAsync(CancellationToken cancellationToken);

        Task<MiracalMessageReply> GetElectricalCongifurationFileAsync(MiracalConfigParam param, CancellationToken cancellationToken);

        Task<MiracalMessageReply> GetTestLoadsCongifurationFileAsync(MiracalConfigParam param, CancellationToken cancellationToken);

        Task<TestOrderMessageReply> SendTestOrderFileAsync(TestOrderMessage message, CancellationToken cancellationToken);

        Task<TestOrderMessageReply> SendTestOrderFileExAsync(TestOrderMessageEx message, CancellationToken cancellationToken);

        Task<MiracalMessageReply> GetTestResultsFileAsync(MiracalTestResultMessageInput input, CancellationToken cancellationToken);

        /// <summary>Drops the named test order; the reply holds the results the device has for it.</summary>
        Task<MiracalMessageReply> DiscardTestOrderAsync(SingleStringParam testName, CancellationToken cancellationToken);
    }
}
