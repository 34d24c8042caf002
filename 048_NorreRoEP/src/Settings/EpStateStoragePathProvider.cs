/*
 * Builds the folder path for saved workflow state from the local user application data path and
 * the certificate code of the single registered EpCertificate resolver, giving
 * root\DSM\ServiceReports\{code}. It uses the same layout as EpStoragePathProvider but does not
 * create the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.Integration;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.EP.Storage.Models;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace NorreRo.EP.Settings
{
    public class EpStateStoragePathProvider : IWorkflowStateStoragePathProvider
    {
        private readonly IDsmUtilitiesWrapper _dsmUtilitiesWrapper;
        private readonly IStorageRegistry _storageRegistry;

        public EpStateStoragePathProvider(IDsmUtilitiesWrapper dsmUtilitiesWrapper, IStorageRegistry storageRegistry)
        {
            _dsmUtilitiesWrapper =
                dsmUtilitiesWrapper ?? throw new ArgumentNullException(nameof(dsmUtilitiesWrapper));
            _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
        }

        public async Task<string> GetStoragePath(CancellationToken cancellationToken)
        {
            var resolvers = _storageRegistry.GetRegisteredResolvers<EpCertificate>();

            // Exactly one resolver is required, because the path holds one certificate code; zero
            // resolvers and several resolvers both throw.
            if (resolvers.Count != 1)
            {
                throw new NotSupportedException("State storage does not support multiple storage");
            }

            var localUserAppDataPath = _dsmUtilitiesWrapper.LocalUserAppDataPath;

            // The code is awaited before the path is combined; for example, root R and code C1
            // give R\DSM\ServiceReports\C1.
            var code = await resolvers.First().GetCertificateCode(cancellationToken).ConfigureAwait(false);

            return Path.Combine(
                localUserAppDataPath,
                $@"DSM\ServiceReports\{code}");
        }
    }
}
