using Castle.Core.Logging;
using PRIRONOR.Certificates.Shared.Application.LMDC.Contracts;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto;
using PRIRONOR.Certificates.Shared.Application.LMDC.Dto.AWICC;
using PRIRONOR.Certificates.Shared.Application.LMDC.Models;
using PRIRONOR.Certificates.Shared.Extensions;
using PRIRONOR.LARS.Contracts.Clients.DirectConnect;
using PRIRONOR.LARS.Contracts.DataContracts.DirectConnect;
using PRIRONOR.LARS.Contracts.Exceptions;
using PRIRONOR.LARS.Contracts.Exceptions.Base;
using PRIRONOR.TD.Contracts.Clients;
using PRIRONOR.TD.Contracts.Clients.DirectConnectProxy;
using PRIRONOR.TypeMapping;
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;

namespace PRIRONOR.Certificates.Shared.Services.LMDC
{
    /// <summary>
    /// Interface implementation
    /// </summary>
    /// <seealso cref="PRIRONOR.Certificates.Shared.Services.LMDC.IDirectConnectionProxy" />
    public sealed class DirectConnectionProxy : IDirectConnectionProxy
    {
        private readonly IServiceClientFactory<IDirectConnectProxyClient> _directConnectProxyFactory;
        private readonly IWeighingDeviceConfigurationRepository _weighingDeviceConfigurationRepository;
        private readonly ICertificateConfigurationRepository _certificateConfigurationRepository;
        private readonly ITypeMapper _mapper;
        private readonly ILogger _logger;

        private IDirectConnectProxyClient _directConnectProxy;
        private string _hashcode;

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectConnectionProxy" /> class.
        /// </summary>
        /// <param name="directConnectProxyFactory">The direct connect proxy factory.</param>
        /// <param name="weighingDeviceConfigurationRepository">The weighing device configuration repository.</param>
        /// <param name="certificateConfigurationRepository">The certificate configuration repository.</param>
        /// <param name="mapper">The mapper.</param>
        /// <param name="logger">The logger.</param>
        /// <exception cref="ArgumentNullException">
        /// directConnectProxy
        /// or
        /// mapper
        /// or
        /// logger
        /// </exception>
        public DirectConnectionProxy(IServiceClientFactory<IDirectConnectProxyClient> directConnectProxyFactory,
            IWeighingDeviceConfigurationRepository weighingDeviceConfigurationRepository, ICertificateConfigurationRepository certificateConfigurationRepository,
            ITypeMapper mapper, ILogger logger)
        {
            _directConnectProxyFactory = directConnectProxyFactory ?? throw new ArgumentNullException(nameof(directConnectProxyFactory));
            _weighingDeviceConfigurationRepository = weighingDeviceConfigurationRepository ?? throw new ArgumentNullException(nameof(weighingDeviceConfigurationRepository));
            _mapper = mapper ?? throw new ArgumentNullException(nameof(mapper));
            _certificateConfigurationRepository = certificateConfigurationRepository ?? throw new ArgumentNullException(nameof(certificateConfigurationRepository));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Gets the current indication value and stability
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Service data</returns>
        /// <exception cref="Exception"></exception>
        public async Task<DirectConnectionResultDto<IndicationValueDto>> GetCurrentIndication(CancellationToken cancellationToken)
        {
            return await WithWorkflowValidation(
                () => _directConnectProxy.GetIndicationObjectAsync(cancellationToken),
                indication =>
                    Task.FromResult(new IndicationValueDto(indication.IndicationValue, indication.StabilityIndicator)),
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Discards the test order.
        /// </summary>
        /// <typeparam name="TLarsResultContract">The type of the lars result contract.</typeparam>
        /// <typeparam name="TResultDto">The type of the result dto.</typeparam>
        /// <param name="stringParam">The string parameter.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>DriectConnection result</returns>
        public async Task<DirectConnectionResultDto<TResultDto>> DiscardTestOrder<TLarsResultContract, TResultDto>(SingleStringParam stringParam, CancellationToken cancellationToken)
            where TLarsResultContract : class
            where TResultDto : class
        {
            return await WithWorkflowValidation(
                 () => _directConnectProxy.DiscardTestOrderAsync(stringParam, cancellationToken),
                switchResult => ReadConfigurationData<TLarsResultContract, TResultDto>(switchResult),
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the device electrical configuration.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Device configuration</returns>
        public Task<DirectConnectionResultDto<DeviceElectricalConfigurationDto>> GetDeviceElectricalConfiguration(CancellationToken cancellationToken)
        {
            // The lambda reads _hashcode only when WithWorkflowValidation invokes it, which is
            // after the device check has stored the hashcode. Reading it earlier would send an
            // empty hashcode on the first call.
            return WithWorkflowValidation(
                   () => _directConnectProxy.GetElectricalCongifurationFileAsync(new LARS.Contracts.DataContracts.DirectConnect.MiracalConfigParam(_hashcode), cancellationToken),
                   switchResult => ReadConfigurationData<AWIDeviceConfigElectrical, DeviceElectricalConfigurationDto>(switchResult),
                   cancellationToken);
        }

        /// <summary>
        /// Sends the test order.
        /// </summary>
        /// <typeparam name="TSendDto">The type of the send dto.</typeparam>
        /// <typeparam name="TLarsContract">The type of the lars contract.</typeparam>
        /// <param name="testOrder">The test order.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Test sent result</returns>
        public async Task<DirectConnectionResultDto<TestSentResultDto>> SendTestOrder<TSendDto, TLarsContract>(TSendDto testOrder, CancellationToken cancellationToken)
            where TSendDto : class
            where TLarsContract : class
        {
            // The test order is mapped and serialized inside the remote-call lambda, so this runs
            // only after the device check passes. A null testOrder therefore raises
            // ArgumentNullException only after that check.
            return await WithWorkflowValidation(
                   () => _directConnectProxy.SendTestOrderFileAsync(new LARS.Contracts.DataContracts.DirectConnect.TestOrderMessage(_hashcode, ToStreamedXmlFile<TSendDto, TLarsContract>(testOrder)), cancellationToken),
                   result => Task.FromResult(result.ToDto()),
                   cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Sends the test order.
        /// </summary>
        /// <param name="testName">Name of the test.</param>
        /// <param name="testOrder">The test order.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <typeparam name="TSendDto">The type of the send dto.</typeparam>
        /// <typeparam name="TLarsContract">The type of the lars contract.</typeparam>
        /// <returns>Test sent result</returns>
        public async Task<DirectConnectionResultDto<TestSentResultDto>> SendTestOrderEx<TSendDto, TLarsContract>(string testName, TSendDto testOrder, CancellationToken cancellationToken)
            where TSendDto : class
            where TLarsContract : class
        {
            return await WithWorkflowValidation(
                    () => _directConnectProxy.SendTestOrderFileExAsync(new TestOrderMessageEx(new TestOrderHeaderEx { TestName = testName, DeviceHashcode = _hashcode }, ToStreamedXmlFile<TSendDto, TLarsContract>(testOrder)), cancellationToken),
                    result => Task.FromResult(result.ToDto()), cancellationToken)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the test order result.
        /// </summary>
        /// <typeparam name="TLarsResultContract">The type of the lars result contract.</typeparam>
        /// <typeparam name="TResultDto">The type of the result dto.</typeparam>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Returns test</returns>
        public async Task<DirectConnectionResultDto<TResultDto>> GetTestOrderResult<TLarsResultContract, TResultDto>(CancellationToken cancellationToken)
            where TLarsResultContract : class
            where TResultDto : class
        {
            // The certificate id is fetched before the device check runs, so this repository call
            // happens even when the workflow check later throws.
            string certId = await _certificateConfigurationRepository.GetCertificateId(cancellationToken).ConfigureAwait(false);
            return await WithWorkflowValidation(
                () => _directConnectProxy.GetTestResultsFileAsync(new MiracalTestResultMessageInput(_hashcode, certId), cancellationToken),
                switchResult => ReadConfigurationData<TLarsResultContract, TResultDto>(switchResult),
                cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Gets the device test loads configuration.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Device Configuration Test Loads</returns>
        public Task<DirectConnectionResultDto<DeviceTestLoadsConfigurationDto>> GetDeviceTestLoadsConfiguration(CancellationToken cancellationToken)
        {
            return WithWorkflowValidation(
                () => _directConnectProxy.GetTestLoadsCongifurationFileAsync(new LARS.Contracts.DataContracts.DirectConnect.MiracalConfigParam(_hashcode), cancellationToken),
                switchResult => ReadConfigurationData<AWIDeviceConfigTestLoads, DeviceTestLoadsConfigurationDto>(switchResult),
                cancellationToken);
        }

        /// <summary>
        /// Gets the connected device.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Connected Device</returns>
        public Task<DirectConnectionResultDto<ConnectedDeviceDto>> GetConnectedDevice(CancellationToken cancellationToken)
        {
            // On the first call the device check already queries the connected device, so the same
            // query is sent twice. On later calls it is sent only once.
            return WithWorkflowValidation(
                () => _directConnectProxy.GetConnectedDeviceObjectAsync(cancellationToken),
                (result) => Task.FromResult(new ConnectedDeviceDto(result.DeviceHashcode, result.SerialNumber, result.Manufacturer, result.ModelName, result.UnitOfMeasure)),
                cancellationToken);
        }

        /// <summary>
        /// Make call to lars client implementation and map resulting configuration to contract.
        /// </summary>
        /// <typeparam name="TLarsResultContract">The type of the lars result contract.</typeparam>
        /// <typeparam name="TResultDto">The type of the result dto.</typeparam>
        /// <param name="remoteCall">The remote call to lars asynchronous.</param>
        /// <param name="resolver">The resolver opssibly mapping LARS serialized result to dto.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>Mapped Type</returns>
        private async Task<DirectConnectionResultDto<TResultDto>> WithWorkflowValidation<TLarsResultContract, TResultDto>(
            Func<Task<TLarsResultContract>> remoteCall, Func<TLarsResultContract, Task<TResultDto>> resolver, CancellationToken cancellationToken)
            where TLarsResultContract : class
        {
            // the duration validation sequence can have different scenarios: a full sequence 
            // would be Connected Device Query-> Configuration Query(optional) -> Test Order Send-> Status Query -> Results Query
            // step zero : ensure lars match lmdc settings
            EnsureProxyClientAlive();
            await EnsureConnectedDeviceConfigurationMatch(cancellationToken).ConfigureAwait(false);
            var result = await remoteCall().ConfigureAwait(false);
            if (result == null)
            {
                // A null reply is reported as the service being unavailable, not as a device
                // mismatch.
                throw new DirectConnectUnavailableException();
            }
            // Every reply must carry the hashcode of the device accepted by the check. A reply
            // from a different scale, for example after the cable was moved to another instrument,
            // is rejected even though the call itself succeeded.
            if (!GetDeviceHashCode(result).Equals(_hashcode, StringComparison.OrdinalIgnoreCase))
            {
                throw new DeviceNotMatchDeviceUnderTestException();
            }
            // The resolver may return null, for example from a reply with no data stream, and that
            // null is still wrapped as a result.
            return new DirectConnectionResultDto<TResultDto>(await resolver(result).ConfigureAwait(false));
        }

        /// <summary>
        /// Gets the device hash code.
        /// </summary>
        /// <typeparam name="TResult">The type of the t result.</typeparam>
        /// <param name="result">The result.</param>
        /// <returns>Hashcode</returns>
        /// <exception cref="DeviceNotMatchDeviceUnderTestException"></exception>
        private static string GetDeviceHashCode<TResult>(TResult result)
        {
            // The order of the cases matters. A reply that is a MiracalMessageReply is read from
            // its Header even if it also implements IDeviceHashCode.
            switch (result)
            {
                case MiracalMessageReply reply:
                    return reply.Header.DeviceHashcode;
                case IDeviceHashCode reply:
                    return reply.DeviceHashcode;
                case TestOrderMessageReply sentResult:
                    return sentResult.ReplyObject.DeviceHashcode;
            }
            // A reply type not listed above is treated as coming from the wrong device rather than
            // being passed through unchecked.
            throw new DeviceNotMatchDeviceUnderTestException();
        }

        /// <summary>
        /// Ensures the proxy client alive.
        /// </summary>
        /// <returns>If available</returns>
        /// <exception cref="DirectConnectUnavailableException"></exception>
        private bool EnsureProxyClientAlive()
        {
            // Comparing with != true covers both a missing client and one whose IsAvailable is
            // false, and either case creates a new client from the factory.
            if (_directConnectProxy?.IsAvailable != true)
            {
                _directConnectProxy = _directConnectProxyFactory?.CreateClient();
                if (_directConnectProxy == null)
                {
                    throw new DirectConnectUnavailableException();
                }
            }
            // This always returns true; failure is reported only through the exception.
            return true;
        }

        /// <summary>
        /// Ensures the device connected device configuration match.
        /// </summary>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <exception cref="DeviceNotMatchDeviceUnderTestException"></exception>
        private async Task EnsureConnectedDeviceConfigurationMatch(CancellationToken cancellationToken)
        {
            // The hashcode is cached for the lifetime of this instance, so only the first call
            // compares the connected scale with the stored configuration. Later calls skip that
            // check and rely on the per-reply hashcode comparison in WithWorkflowValidation.
            if (!string.IsNullOrWhiteSpace(_hashcode))
            {
                return;
            }
            // The configuration and the live device are both required. If either is missing, this
            // is reported as a mismatch.
            WeighingDeviceConfiguration device = await _weighingDeviceConfigurationRepository.GetWeighingDeviceConfigurationAsync(cancellationToken).ConfigureAwait(false);
            var connectedDeviceResult = await _directConnectProxy.GetConnectedDeviceObjectAsync(cancellationToken).ConfigureAwait(false);
            if (device == null || connectedDeviceResult == null)
            {
                throw new DeviceNotMatchDeviceUnderTestException();
            }

            // All four fields must match case-insensitively. For example, "KG" and "kg" count as
            // equal, and two null values also count as equal.
            if (string.Equals(connectedDeviceResult.Manufacturer, device.Manufacturer, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(connectedDeviceResult.ModelName, device.ModelName, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(connectedDeviceResult.SerialNumber, device.SerialNumber, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(connectedDeviceResult.UnitOfMeasure, device.UnitOfMeasure, StringComparison.OrdinalIgnoreCase))
            {
                // if result matches configuration save device hashcode
                _hashcode = connectedDeviceResult.DeviceHashcode;
                return;
            }
            throw new DeviceNotMatchDeviceUnderTestException();
        }

        /// <summary>
        /// Reads the configuration data.
        /// </summary>
        /// <typeparam name="TModel">The type of the model.</typeparam>
        /// <typeparam name="TConfiguration">The type of the configuration.</typeparam>
        /// <param name="reply">The reply.</param>
        /// <returns>Configuration</returns>
        private async Task<TConfiguration> ReadConfigurationData<TModel, TConfiguration>(MiracalMessageReply reply)
            where TModel : class
        {
            // When the reply has no data stream, this returns null for reference types. The caller
            // still wraps that null in a successful DirectConnectionResultDto.
            if (reply.DataStream == null)
            {
                return default(TConfiguration);
            }

            using Stream stream = reply.DataStream;
            var resultModel = await FromStreamedXmlFile<TModel>(stream).ConfigureAwait(false);
            return _mapper.Map<TModel, TConfiguration>(resultModel);
        }

        /// <summary>
        /// Creates the file.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="fileStream">The file stream.</param>
        /// <returns>Deserialized object</returns>
        private async Task<T> FromStreamedXmlFile<T>(Stream fileStream)
            where T : class
        {
            try
            {
                using var reader = XmlReader.Create(fileStream, new XmlReaderSettings { Async = true });
                // This advances the reader onto the first node before the synchronous Deserialize
                // call consumes the rest.
                await reader.ReadAsync().ConfigureAwait(false);
                var ser = new XmlSerializer(typeof(T));
                return ser.Deserialize(reader) as T;
            }
            catch (DirectConnectionException)
            {
                // Exceptions that already belong to the direct-connection family are passed
                // through unchanged. Any other parsing or mapping failure is logged and replaced
                // by MessageNotRecognizedException.
                throw;
            }
            catch (Exception e)
            {
                _logger.Error(e.Message);
                throw new MessageNotRecognizedException();
            }
        }

        /// <summary>
        /// Creates the xml file.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <typeparam name="TSerializable">The type of the serializable.</typeparam>
        /// <param name="value">The value.</param>
        /// <returns>Serialized xml stream</returns>
        /// <exception cref="ArgumentNullException">value</exception>
        private Stream ToStreamedXmlFile<T, TSerializable>(T value)
            where T : class
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            var serializableObject = _mapper.Map<T, TSerializable>(value);
            // An array holding only the empty qualified name stops the serializer from adding
            // xmlns:xsi and xmlns:xsd attributes to the root element.
            var makeSmallXmlFileNamespaces = new XmlSerializerNamespaces(new XmlQualifiedName[] { XmlQualifiedName.Empty });
            // The runtime type of the mapped object is used, so a mapper that returns a subtype is
            // serialized with that subtype's members.
            var ser = new XmlSerializer(serializableObject.GetType());
            // The declaration is omitted because a StringWriter reports UTF-16, so the declaration
            // would say utf-16 while the bytes below are UTF-8.
            var xmlWriterSettings = new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true };
            using var textWriter = new StringWriter();
            using var xmlWriter = XmlWriter.Create(textWriter, xmlWriterSettings);
            ser.Serialize(xmlWriter, serializableObject, makeSmallXmlFileNamespaces);
            // The caller receives a new MemoryStream positioned at zero and is responsible for
            // disposing it.
            return new MemoryStream(Encoding.UTF8.GetBytes(textWriter.ToString()));
        }
    }
}
