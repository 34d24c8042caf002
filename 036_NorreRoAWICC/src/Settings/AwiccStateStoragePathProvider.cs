/*
 * Builds the folder where AWICC workflow state is stored. It combines the local user app-data
 * path, DSM\ServiceReports, and the certificate code returned by the one storage resolver
 * registered for AwiccWorkflowState; for code ABC the result is <app-data>\DSM\ServiceReports\ABC.
 * The folder is not created here.
 */
namespace NorreRo.AWICC.Settings;

using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.Certificates.Common.Utils;
using Engine.Integration;
using PRIRONOR.Certificates.Shared.Infrastructure;
using Workflow;

public class AwiccStateStoragePathProvider : IWorkflowStateStoragePathProvider
{
    private readonly IDsmUtilitiesWrapper _dsmUtilitiesWrapper;
    private readonly IStorageRegistry _storageRegistry;

    public AwiccStateStoragePathProvider(IDsmUtilitiesWrapper dsmUtilitiesWrapper, IStorageRegistry storageRegistry)
    {
        this._dsmUtilitiesWrapper = dsmUtilitiesWrapper ?? throw new ArgumentNullException(nameof(dsmUtilitiesWrapper));
        _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
    }

    public async Task<string> GetStoragePath(CancellationToken cancellationToken)
    {
        var resolvers = _storageRegistry.GetRegisteredResolvers<AwiccWorkflowState>();
        // Exactly one resolver is accepted; both zero and several throw NotSupportedException,
        // because the certificate code must come from a single source.
        if (resolvers.Count != 1) throw new NotSupportedException("State storage does not support multiple storage");
        var basePath = _dsmUtilitiesWrapper.LocalUserAppDataPath;
        // The caller's cancellation token is passed to the resolver, which may cancel while the
        // code is fetched.
        var certificateCode = await resolvers.First().GetCertificateCode(cancellationToken).ConfigureAwait(false);
        return Path.Combine(basePath, "DSM\\ServiceReports\\" + certificateCode);
    }
}
