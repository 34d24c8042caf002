/*
 * Maps a certificate code to its folder, <local app-data>\DSM\ServiceReports\<code>, and creates
 * that folder if it is missing. The context name is used unchanged as the storage name.
 */
namespace NorreRo.AWICC.Settings;

using System;
using System.IO;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.Shared.Infrastructure;

public class AwiccStoragePathProvider : ICertificateStoragePathProvider
{
    private readonly IDsmUtilitiesWrapper _dsmUtilitiesWrapper;

    public AwiccStoragePathProvider(IDsmUtilitiesWrapper dsmUtilitiesWrapper)
    {
        this._dsmUtilitiesWrapper = dsmUtilitiesWrapper ?? throw new ArgumentNullException(nameof(dsmUtilitiesWrapper));
    }

    public string GetStoragePath(string certificateCode)
    {
        var path = Path.Combine(this._dsmUtilitiesWrapper.LocalUserAppDataPath,
            "DSM\\ServiceReports\\" + certificateCode);

        // CreateDirectory also creates any missing parent folders, so the returned path exists.
        if (!Directory.Exists(path)) Directory.CreateDirectory(path);

        return path;
    }

    public string GetStorageName(string contextName)
    {
        return contextName;
    }
}
