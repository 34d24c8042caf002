using PRIRONOR.Translations;

namespace NorreRo.CommonUi.Titrators.ScreenElements.Devices;

/// <summary>Translations for device section.</summary>
[Translation("CommonTitrator", "Device")]
public class DeviceDetailsTranslations : Translation
{
    /// <inheritdoc />
    protected override void Init()
    {
        // Default English texts; the translation attribute's group and key identify where
        // translated values come from.
        Header = "Device";
        DeviceDetailsHeader = "Device Details";
        DeviceInformationHeader = "Device Information";
        TitratorLabel = "Titrator";
        BuretteDriveLabel = "Burette Drive";
        // Button captions are kept here with the labels so the whole device section translates
        // from one group.
        InformationButtonContent = "Get Information";
        ReloadButtonContent = "Reload Devices";
    }

    /// <summary>Header of screen.</summary>
    public string Header
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Header of device details section.</summary>
    public string DeviceDetailsHeader
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Header of device informations section.</summary>
    public string DeviceInformationHeader
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Titrator label.</summary>
    public string TitratorLabel
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Burette drive label.</summary>
    public string BuretteDriveLabel
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Content of 'Get Information' button.</summary>
    public string InformationButtonContent
    {
        get => Get();
        set => Set(value);
    }

    /// <summary>Content of 'Reload' button.</summary>
    public string ReloadButtonContent
    {
        get => Get();
        set => Set(value);
    }
}
