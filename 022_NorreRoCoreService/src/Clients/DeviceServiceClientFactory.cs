/*
 * Creates WCF clients for the device service from a URI and an optional binding, and releases them
 * by disposing them. Calling CreateClient without arguments takes the DeviceServiceUri setting as
 * the address. If the caller gives no binding, a BasicHttpBinding is built from configuration:
 * one-minute open and close timeouts, send and receive timeouts from Timeout with a five-minute
 * fallback, and configured message size limits. Each client carries an endpoint behavior that
 * wraps the factory's current TokenSnapshot.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using NorreRo.Core.Service.Processes;
using NorreRo.Core.Service.Processes.Implementations;
using PRIRONOR.TD.Contracts.Clients;
using PRIRONOR.TD.Contracts.Clients.Devices.Impl;
using PRIRONOR.TD.Contracts.Devices;
using PRIRONOR.TD.Contracts.Tokens;

namespace NorreRo.Core.Service.Clients
{
    internal class DeviceServiceClientFactory : IServiceClientFactory<IDeviceService>
    {
        private readonly IApplicationConfigurationProcess _appConfigAccess;

        /// <inheritdoc />
        public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }

        /// <inheritdoc />
        public ILogger Logger { get; set; } = NullLogger.Instance;


        public DeviceServiceClientFactory(
            IApplicationConfigurationProcess appConfigAccess)
        {
            // Throwing here keeps every later read of the configuration free of null checks.
            _appConfigAccess = appConfigAccess ?? throw new ArgumentNullException(nameof(appConfigAccess));
        }

        public IDeviceService CreateClient(Uri serviceUri, Binding binding = null)
        {
            if (serviceUri == null)
            {
                throw new ArgumentNullException(nameof(serviceUri));
            }

            var address = new EndpointAddress(serviceUri);

            // The configured limits apply only when no binding is given. A supplied binding keeps
            // all of its own settings.
            if (binding == null)
            {
                // The same configured size is used for the buffer pool, buffer size and
                // received-message limit. Reader quotas other than MaxStringContentLength are
                // opened to int.MaxValue.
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

            var client = new DeviceServiceClient(binding, address);
            // TokenSnapshot is read once, at creation. A null snapshot is passed into the behavior
            // unchanged.
            client.Endpoint.EndpointBehaviors.Add(new AddValidationTokenEndpointBehavior(TokenSnapshot));

            return client;
        }

        private Uri GetDefaultServiceUri()
        {
            // Uri construction throws when DeviceServiceUri is absent or is not a valid absolute
            // URI.
            return new Uri(_appConfigAccess.DeviceServiceUri);
        }

        public IDeviceService CreateClient()
        {
            return CreateClient(GetDefaultServiceUri());
        }

        public void ReleaseClient(IDeviceService client)
        {
            // Only clients that implement IDisposable are disposed. Any other implementation is
            // left untouched.
            if (client is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }
}
