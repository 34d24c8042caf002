/*
 * Holds import settings: the secondary device ids, whether a balance is connected, whether
 * certificate values may be imported, and the certificate to import from.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Import;

public class ImportDataModel
{
    /// <summary>
    /// Defaults to an empty read-only list, so a new model never exposes null ids.
    /// </summary>
    public ReadOnlyCollection<string> SecondaryDeviceIds { get; set; } = new List<string>().AsReadOnly();

    public bool IsBalanceConnected { get; set; }

    public bool CanImportCertificateValues { get; set; } 

    public string ImportCertificateId { get; set; }
}
