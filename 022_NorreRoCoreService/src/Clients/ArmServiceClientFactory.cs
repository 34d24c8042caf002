/*
 * Creates WCF clients for the ARM service and disposes them when they are handed back. The
 * parameterless CreateClient reads the address from configuration and passes it to the overload
 * that takes a URI. When no binding is supplied, that overload builds a BasicHttpBinding. Its open
 * and close timeouts are one minute. Its send and receive timeouts use the configured Timeout or
 * else five minutes. Its size limits come from configuration. Every client gets an endpoint
 * behavior built from the TokenSnapshot value held at that moment.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using NorreRo.Core.Service.Processes;
using NorreRo.Core.Service.Processes.Implementations;
using PRIRONOR.Certificates.Common.ArmService;
using PRIRONOR.TD.Contracts.Clients;
using PRIRONOR.TD.Contracts.Tokens;

namespace NorreRo.Core.Service.Clients
{
    /// <summary>
    /// Factory to create clients for the ARM service.
    /// </summary>
    internal class ArmServiceClientFactory : IServiceClientFactory<IArmService>
    {
        private readonly IApplicationConfigurationProcess _appConfigAccess;

        /// <inheritdoc />
        public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }

        /// <inheritdoc />
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public ArmServiceClientFactory(
            IApplicationConfigurationProcess appConfigAccess,
            IResourceSnapshot<IValidationToken> validationToken)
        {
            // A null configuration source fails here at construction, not later on the first
            // CreateClient call, which reads every address and limit from it.
            _appConfigAccess = appConfigAccess ?? throw new ArgumentNullException(nameof(appConfigAccess));
        }

        public IArmService CreateClient(
            Uri serviceUri,
            Binding binding = null)
        {
            if (serviceUri == null)
            {
                throw new ArgumentNullException(nameof(serviceUri));
            }

            var address = new EndpointAddress(serviceUri);

            // A binding passed in by the caller is used as is, so none of the configured timeouts
            // or size limits below apply to it.
            if (binding == null)
            {
                // MaxBufferSize is kept equal to MaxReceivedMessageSize, as buffered transfer
                // requires. All reader quotas except string length are set to int.MaxValue, so
                // only the configured message size and string length limit what the client
                // accepts.
                binding = new BasicHttpBinding
                {
                    OpenTimeout = ApplicationConfigurationProcess.DefaultConnectionTimeout,
                    CloseTimeout = ApplicationConfigurationProcess.DefaultConnectionTimeout,
                    ReceiveTimeout = _appConfigAccess.Timeout ?? ApplicationConfigurationProcess.DefaultCommunicationTimeout,
                    SendTimeout = _appConfigAccess.Timeout ?? ApplicationConfigurationProcess.DefaultCommunicationTimeout,
                    MaxBufferPoolSize = _appConfigAccess.MaxReceivedMessageSize,
                    MaxBufferSize = _appConfigAccess.MaxReceivedMessageSize,
                    MaxReceivedMessageSize = _appConfigAccess.MaxReceivedMessageSize,
                    ReaderQuotas =
                    {
                        MaxStringContentLength = _appConfigAccess.MaxStringContentLength,
                        MaxDepth = int.MaxValue,
                        MaxArrayLength = int.MaxValue,
                        MaxBytesPerRead = int.MaxValue,
                        MaxNameTableCharCount = int.MaxValue
                    }
                };
            }

            var client = new ArmServiceClient(binding, address);
            // The snapshot reference is captured now, so assigning a new TokenSnapshot later does
            // not change clients that already exist.
            client.Endpoint.EndpointBehaviors.Add(new AddValidationTokenEndpointBehavior(TokenSnapshot));

            return client;
        }

        private Uri GetDefaultServiceUri()
        {
            // new Uri throws if the ArmServiceUri setting is missing or is not an absolute URI, so
            // the parameterless CreateClient fails before any binding is built.
            return new Uri(_appConfigAccess.ArmServiceUri);
        }

        public IArmService CreateClient()
        {
            return
                CreateClient(GetDefaultServiceUri());
        }

        public void ReleaseClient(IArmService client)
        {
            // A client that does not implement IDisposable is returned without any action.
            if (client is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }
}
