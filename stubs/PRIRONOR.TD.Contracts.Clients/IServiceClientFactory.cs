// Stand-in for the PRIRONOR.TD.Contracts client library (not served by any registry): the factory
// contract through which the program creates and releases its service clients.
using System;
using System.ServiceModel.Channels;
using Castle.Core.Logging;
using PRIRONOR.TD.Contracts.Tokens;

namespace PRIRONOR.TD.Contracts.Clients
{
    public interface IServiceClientFactory<TClient>
    {
        /// <summary>The token every client created by this factory sends.</summary>
        IResourceSnapshot<IValidationToken> TokenSnapshot { get; set; }

        ILogger Logger { get; set; }

        TClient CreateClient(Uri serviceUri, Binding binding = null);

        /// <summary>A client for the configured endpoint.</summary>
        TClient CreateClient();

        void ReleaseClient(TClient client);
    }
}
