using System;
using System.IO;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace NorreRo.Acc
{
    /// <summary>
    /// The ACC certificates' storage folder: the certificate code's report folder under the user's
    /// local application data (created on first use); a context is stored under its own name.
    /// </summary>
    public class AccStoragePathProvider : ICertificateStoragePathProvider
    {
        private readonly IDsmUtilitiesWrapper _dsmUtilitiesWrapper;

        public AccStoragePathProvider(IDsmUtilitiesWrapper dsmUtilitiesWrapper)
        {
            _dsmUtilitiesWrapper = dsmUtilitiesWrapper ?? throw new ArgumentNullException(nameof(dsmUtilitiesWrapper));
        }

        public string GetStoragePath(string certificateCode)
        {
            var path = Path.Combine(_dsmUtilitiesWrapper.LocalUserAppDataPath, "DSM", "ServiceReports", certificateCode);
            Directory.CreateDirectory(path);
            return path;
        }

        public string GetStorageName(string contextName)
        {
            return contextName;
        }
    }
}
