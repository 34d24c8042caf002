/*
 * Lists the devices read for a certificate, each with its component type stored by name, serial
 * number, id, model, software version, asset number, maker and location. IsInformationLoaded is
 * kept apart from the list, so an empty Devices collection alone does not show whether loading
 * took place.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace PRIRONOR.Certificates.BurCalCert.Persistence.Storage.Devices;

public sealed class DeviceCollectionDataModel
{
    public bool IsInformationLoaded { get; set; }

    /// <summary>
    /// Defaults to an empty read-only list.
    /// </summary>
    public ReadOnlyCollection<DeviceDataModel> Devices { get; set; } = new List<DeviceDataModel>().AsReadOnly();
}

public sealed class DeviceDataModel
{
    [JsonConverter(typeof(StringEnumConverter))] public ComponentTypeDataModel ComponentType { get; set; }

    public string SerialNumber { get; set; }

    /// <summary>
    /// Nullable, so an absent id stays null instead of becoming 0.
    /// </summary>
    public long? DeviceId { get; set; }

    public string Model { get; set; }

    public string SoftwareVersion { get; set; }

    public string AssetNumber { get; set; }

    public string Manufacturer { get; set; }

    public string Building { get; set; }

    public string Floor { get; set; }

    public string Room { get; set; }
}
