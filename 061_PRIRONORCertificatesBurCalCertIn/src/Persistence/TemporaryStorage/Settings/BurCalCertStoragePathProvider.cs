/*
 * Resolves the storage folder for one certificate under the local user app-data path, creating it
 * on the first request. The context name is used unchanged as the storage name.
 */
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Infrastructure;
using System;
using System.IO;

namespace PRIRONOR.Certificates.BurCalCert.Infrastructure.Persistence.TemporaryStorage.Settings
{
    public class BurCalCertStoragePathProvider : ICertificateStoragePathProvider
    {
        private readonly IDsmUtilitiesWrapper _dsmUtilitiesWrapper;

        public BurCalCertStoragePathProvider(IDsmUtilitiesWrapper dsmUtilitiesWrapper)
        {
            _dsmUtilitiesWrapper = dsmUtilitiesWrapper ?? throw new ArgumentNullException(nameof(dsmUtilitiesWrapper));
        }

        public string GetStoragePath(string certificateCode)
        {
            // The backslashes are fixed in the literal, so the folder is always nested
            // Windows-style; a code of ABC gives DSM\ServiceReports\ABC under app-data.
            var storageFolderPath = Path.Combine(_dsmUtilitiesWrapper.LocalUserAppDataPath, @"DSM\ServiceReports\" + certificateCode);
            // Directory.CreateDirectory also succeeds when the folder exists, so this check only
            // skips a redundant call.
            if (!Directory.Exists(storageFolderPath))
            {
                Directory.CreateDirectory(storageFolderPath);
            }
            return storageFolderPath;
        }

        public string GetStorageName(string contextName) => contextName;
    }
}
