/*
 * Creates WCF clients for the utilities service and disposes them on release. The parameterless
 * CreateClient turns the UtilitiesServiceUri setting into a URI and calls the URI overload. That
 * overload builds a BasicHttpBinding only when none is passed in. The binding has a one-minute
 * timeout for opening and closing, the configured Timeout or five minutes for sending and
 * receiving, and size limits read from configuration. The new client gets an endpoint behavior
 * holding whatever TokenSnapshot the factory has at that moment.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using NorreRo.Core.Service.Processes;
using NorreRo.Core.Service.Processes.Implementations;
using PRIRONOR.Certificates.Common.UtilitiesService;
using PRIRONOR.TD.Contracts.Clients;
using PRIRONOR.TD.Contracts.Tokens;

namespace NorreRo.Core.Service.Clients
{
    /// <summary>
    /// Factory to create clients for the utilities service.
    /// </summary>
    internal class UtilitiesServiceClientFactory : IServiceClientFactory<IUtilitiesService>
    {
        private readonly IApplicationConfigurationProcess _appConfigAccess;

        /// <inheritdoc />
        public IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }

        /// <inheritdoc />
        public ILogger Logger { get; set; } = NullLogger.Instance;

        public UtilitiesServiceClientFactory(
            IApplicationConfigurationProcess appConfigAccess,
            IResourceSnapshot<IValidationToken> validationToken)
        {
            // Rejecting a null configuration source at construction keeps later failures away from
            // CreateClient, which relies on it for the address and every limit.
            _appConfigAccess = appConfigAccess ?? throw new ArgumentNullException(nameof(appConfigAccess));
        }

        public IUtilitiesService CreateClient(
            Uri serviceUri,
            Binding binding = null)
        {
            if (serviceUri == null)
            {
                throw new ArgumentNullException(nameof(serviceUri));
            }

            var address = new EndpointAddress(serviceUri);

            // The configured settings below are used only as a fallback. A binding given by the
            // caller is not altered.
            if (binding == null)
            {
                // Reader quotas other than string content length are raised to int.MaxValue. This
                // leaves the configured MaxReceivedMessageSize and MaxStringContentLength as the
                // effective limits on replies.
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

            var client = new UtilitiesServiceClient(binding, address);
            // The behavior receives the current snapshot reference, so a later change to
            // TokenSnapshot does not reach this client.
            client.Endpoint.EndpointBehaviors.Add(new AddValidationTokenEndpointBehavior(TokenSnapshot));

            return client;
        }

        private Uri GetDefaultServiceUri()
        {
            // If the setting is missing, new Uri throws ArgumentNullException. If it is a relative
            // or malformed string, it throws UriFormatException.
            return new Uri(_appConfigAccess.UtilitiesServiceUri);
        }

        public IUtilitiesService CreateClient()
        {
            return
                CreateClient(GetDefaultServiceUri());
        }

        public void ReleaseClient(IUtilitiesService client)
        {
            // A client that is not IDisposable is returned without any action.
            if (client is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }
    }
}
