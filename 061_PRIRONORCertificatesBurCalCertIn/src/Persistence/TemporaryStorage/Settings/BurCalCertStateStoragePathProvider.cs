/*
 * Gives the workflow state folder for the certificate currently held in the storage registry. The
 * folder is the local user app-data path plus a DSM service reports folder named after that
 * certificate's code. It depends on exactly one certificate resolver being registered, a count
 * that RegisterStorage of the temporary storage service refuses to exceed.
 */
using NorreRo.Engine.Integration;
using PRIRONOR.Certificates.BurCalCert.Persistence.Storage;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Infrastructure;
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.TemporaryStorage.Settings
{
    public class BurCalCertStateStoragePathProvider : IWorkflowStateStoragePathProvider
    {
        private readonly IDsmUtilitiesWrapper _dsmUtilitiesWrapper;
        private readonly IStorageRegistry _storageRegistry;

        public BurCalCertStateStoragePathProvider(IDsmUtilitiesWrapper dsmUtilitiesWrapper, IStorageRegistry storageRegistry)
        {
            _dsmUtilitiesWrapper = dsmUtilitiesWrapper ?? throw new ArgumentNullException(nameof(dsmUtilitiesWrapper));
            _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
        }

        public async Task<string> GetStoragePath(CancellationToken cancellationToken)
        {
            var resolvers = _storageRegistry.GetRegisteredResolvers<CertificateDataModel>();
            // The count must be exact, so having no resolver registered also throws, not only
            // having several.
            if (resolvers.Count != 1)
            {
                throw new NotSupportedException("State storage does not support multiple storage");
            }

            var statePath = _dsmUtilitiesWrapper.LocalUserAppDataPath;

            // The code is read from the resolver asynchronously; with a code of ABC the result is
            // the app-data path followed by DSM\ServiceReports\ABC.
            var certCode = await resolvers.First().GetCertificateCode(cancellationToken).ConfigureAwait(false);

            // Unlike the certificate storage path provider, this does not create the folder.
            return Path.Combine(statePath, @"DSM\ServiceReports\" + certCode);
        }
    }
}
