/*
 * Builds the folder path where BTR workflow state is saved. The folder is named after the
 * certificate code of the single registered BtrCertificateStorage resolver.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NorreRo.Engine.Integration;
using PRIRONOR.Certificates.BTR.Persistence.Models.Certificate;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace NorreRo.BTR.Settings
{
    public class BtrStateStoragePathProvider : IWorkflowStateStoragePathProvider
    {
        private readonly IDsmUtilitiesWrapper _dsmUtilitiesWrapper;
        private readonly IStorageRegistry _storageRegistry;

        public BtrStateStoragePathProvider(IDsmUtilitiesWrapper dsmUtilitiesWrapper, IStorageRegistry storageRegistry)
        {
            _dsmUtilitiesWrapper = dsmUtilitiesWrapper ?? throw new ArgumentNullException(nameof(dsmUtilitiesWrapper));
            _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
        }

        public async Task<string> GetStoragePath(CancellationToken cancellationToken)
        {
            var resolvers = _storageRegistry.GetRegisteredResolvers<BtrCertificateStorage>();

            // Any count other than one, including zero, throws NotSupportedException before any
            // path is built.
            if (resolvers.Count != 1)
            {
                throw new NotSupportedException("State storage does not support multiple storage");
            }

            var localUserAppDataPath = _dsmUtilitiesWrapper.LocalUserAppDataPath;
            var certificateNumber =
                await resolvers.First().GetCertificateCode(cancellationToken).ConfigureAwait(false);
            
            // For example, certificate code C1 gives <LocalUserAppDataPath>\DSM\ServiceReports\C1.
            // The folder is not created here.
            return System.IO.Path.Combine(
                localUserAppDataPath, "DSM\\ServiceReports\\" + certificateNumber);
        }
    }
}
