using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Infrastructure;
using PRIRONOR.Certificates.TCC.Persistence.Models.Certificate;
using NorreRo.Engine.Integration;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Settings
{
    public class TccStateStoragePathProvider : IWorkflowStateStoragePathProvider
    {
        /// <summary> The appSettings key that names the folder the certificates' state folders are kept under. </summary>
        public const string StateFolderSetting = "tcc:StateFolder";

        private readonly IDsmUtilitiesWrapper _dsmUtilitiesWrapper;
        private readonly IStorageRegistry _storageRegistry;

        public TccStateStoragePathProvider(IDsmUtilitiesWrapper dsmUtilitiesWrapper, IStorageRegistry storageRegistry)
        {
            _dsmUtilitiesWrapper =
                dsmUtilitiesWrapper ?? throw new ArgumentNullException(nameof(dsmUtilitiesWrapper));
            _storageRegistry = storageRegistry ?? throw new ArgumentNullException(nameof(storageRegistry));
        }

        /// <summary>
        /// Builds the certificate's state folder, under the folder that the setting tcc:StateFolder names, from the
        /// certificate code of the single registered resolver; it does not create the folder.
        /// </summary>
        public async Task<string> GetStoragePath(CancellationToken cancellationToken)
        {
            var resolvers = _storageRegistry.GetRegisteredResolvers<CertificateDataModel>();
            // An empty registry fails here as well as one with several resolvers, since the path
            // depends on one certificate code.
            if (resolvers.Count != 1)
            {
                throw new NotSupportedException("State storage does not support multiple storage");
            }

            string stateFolder = Path.GetFullPath(ConfigurationManager.AppSettings[StateFolderSetting]);
            string code = await resolvers.First().GetCertificateCode(cancellationToken).ConfigureAwait(false);
            return Path.Combine(stateFolder, code);
        }
    }
}
