/*
 * Maps a certificate code to its own folder under the local user application data path and creates
 * that folder on first use. Storage names are passed through unchanged.
 */
using System;
using System.IO;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace NorreRo.EP.Settings
{
    public class EpStoragePathProvider : ICertificateStoragePathProvider
    {
        private readonly IDsmUtilitiesWrapper _dsmUtilitiesWrapper;

        public EpStoragePathProvider(IDsmUtilitiesWrapper dsmUtilitiesWrapper)
        {
            _dsmUtilitiesWrapper =
                dsmUtilitiesWrapper ?? throw new ArgumentNullException(nameof(dsmUtilitiesWrapper));
        }

        public string GetStoragePath(string certificateCode)
        {
            var localUserAppDataPath = _dsmUtilitiesWrapper.LocalUserAppDataPath;

            // For example, root R and certificate code C1 give R\DSM\ServiceReports\C1.
            var path = Path.Combine(
                localUserAppDataPath,
                $@"DSM\ServiceReports\{certificateCode}");

            // Callers get back a folder they can use at once, and a folder that already exists is
            // left as it is.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }

        public string GetStorageName(string contextName)
        {
            return contextName;
        }
    }
}
