// Stand-in for the PRIRONOR.TD.Contracts client library (not served by any registry): the endpoint
// behavior that sends the current validation token with every request of a service client.
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Clients
{
    public class AddValidationTokenEndpointBehavior : IEndpointBehavior
    {
        public const string HeaderName = "ValidationToken";
        public const string HeaderNamespace = "http://tempuri.org/";

        private readonly IResourceSnapshot<IValidationToken> _tokenSnapshot;

        public AddValidationTokenEndpointBehavior(IResourceSnapshot<IValidationToken> tokenSnapshot)
        {
            _tokenSnapshot = tokenSnapshot;
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime) =>
            clientRuntime.ClientMessageInspectors.Add(new TokenInspector(_tokenSnapshot));

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters) { }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher) { }

        public void Validate(ServiceEndpoint endpoint) { }

        /// <summary>Adds the token registered at the time of the call; no header when none is registered.</summary>
        private sealed class TokenInspector : IClientMessageInspector
        {
            private readonly IResourceSnapshot<IValidationToken> _tokenSnapshot;

            public TokenInspector(IResourceSnapshot<IValidationToken> tokenSnapshot)
            {
                _tokenSnapshot = tokenSnapshot;
            }

            public object BeforeSendRequest(ref Message request, IClientChannel channel)
            {
                var token = _tokenSnapshot?.Retrieve()?.Value;
                if (token != null)
                    request.Headers.Add(MessageHeader.CreateHeader(HeaderName, HeaderNamespace, token));
                return null;
            }

            public void AfterReceiveReply(ref Message reply, object correlationState) { }
        }
    }
}
