/*
 * Gives certificate storage a folder per certificate code under the local user application data
 * path, creating the folder when needed, and uses a context name unchanged as the storage name.
 */
using System;
using System.IO;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Infrastructure;

namespace PRIRONOR.Certificates.TCC.Infrastructure.Persistence.Settings
{
    public class TccStoragePathProvider : ICertificateStoragePathProvider
    {
        private readonly IDsmUtilitiesWrapper _dsmUtilitiesWrapper;

        public TccStoragePathProvider(IDsmUtilitiesWrapper dsmUtilitiesWrapper)
        {
            _dsmUtilitiesWrapper =
                dsmUtilitiesWrapper ?? throw new ArgumentNullException(nameof(dsmUtilitiesWrapper));
        }

        public string GetStoragePath(string certificateCode)
        {
            // The code is appended to the relative part before combining, so a code such as "C1"
            // gives "<app data>/DSM/ServiceReports/C1".
            string automaticReportFolder = Path.Combine(_dsmUtilitiesWrapper.LocalUserAppDataPath, "DSM/ServiceReports/" + certificateCode);

            // CreateDirectory also creates the DSM and ServiceReports folders if they are missing,
            // so the first call for a new code builds the whole path.
            if (!Directory.Exists(automaticReportFolder))
            {
                Directory.CreateDirectory(automaticReportFolder);
            }

            return automaticReportFolder;
        }

        /// <summary>
        /// The name is returned exactly as given.
        /// </summary>
        public string GetStorageName(string contextName)
        {
            return contextName;
        }
    }
}
