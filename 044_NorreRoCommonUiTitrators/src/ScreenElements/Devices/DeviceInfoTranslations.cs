using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Titrators.ScreenElements.Devices;

/// <summary>Translations for device info section.</summary>
[Translation("CommonTitrator", "DeviceInfo")]
public class DeviceInfoTranslations : Translation
{
    /// <inheritdoc />
    protected override void Init()
    {
        // Defaults for every device info label; each property below reads and writes its text by
        // its own name through Get and Set.
        Titrator = "Titrator";
        // The DSens property is shown to the user with the label text Sensor.
        DSens = "Sensor";
        Burette = "Burette";
        BuretteDrive = "Burette Drive";
        SerialNumber = "Serial number";
        Model = "Model";
        AssetNumber = "Asset number";
        Manufacturer = "Manufacturer";
        // Building, Floor, Room and Volume have labels here even though the device info view model
        // shown has no matching fields.
        MainBoardSerialNumber = "Main Board Serial Number";
        Building = "Building";
        Floor = "Floor";
        Room = "Room";
        Volume = "Volume";
    }

    /// <summary>Label of DSens.</summary>
    public string DSens
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Label of Burette.</summary>
    public string Burette
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Label of Burette drive.</summary>
    public string BuretteDrive
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Label of Titrator.</summary>
    public string Titrator
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Label of serial number.</summary>
    public string SerialNumber
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Label of model.</summary>
    public string Model
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Label of asset number.</summary>
    public string AssetNumber
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Label of manufacturer.</summary>
    public string Manufacturer
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Label of main board serial number.</summary>
    public string MainBoardSerialNumber
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Label of building.</summary>
    public string Building
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Label of floor.</summary>
    public string Floor
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Label of room.</summary>
    public string Room
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Label of volume.</summary>
    public string Volume
    {
        get => Get();
        set => Set(value);
    }
}
