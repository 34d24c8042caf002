/*
 * Gives the folder for a certificate's files under the local app data path, creating it when
 * missing, and uses context names as storage names unchanged.
 */
using System;
using System.IO;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace NorreRo.BTR.Settings
{
    public class BtrStoragePathProvider : ICertificateStoragePathProvider
    {
        private readonly IDsmUtilitiesWrapper _dsmUtilitiesWrapper;

        public BtrStoragePathProvider(IDsmUtilitiesWrapper dsmUtilitiesWrapper)
        {
            _dsmUtilitiesWrapper = dsmUtilitiesWrapper ?? throw new ArgumentNullException(nameof(dsmUtilitiesWrapper));
        }

        public string GetStoragePath(string certificateCode)
        {
            var appDataPath = _dsmUtilitiesWrapper.LocalUserAppDataPath;
            var certificateKey = certificateCode;
            var directory = Path.Combine(appDataPath, "DSM\\ServiceReports\\" + certificateKey);

            // CreateDirectory also creates any missing parent folders, so after this call the
            // returned path exists.
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }

            return directory;
        }

        /// <summary>
        /// The storage name is the context name with no change.
        /// </summary>
        public string GetStorageName(string contextName)
        {
            return contextName;
        }
    }
}
