/*
 * Holds the display text for the burette drive calibration screen. Each string property reads and
 * writes its value through the base Translation's Get and Set, keyed by the property's own name
 * via nameof. Init fills in the default English text. The attribute on the class tags it with the
 * "TCC" and "BuretteDriveScreen" identifiers.
 */
using PRIRONOR.Translations;
using System;

namespace NorreRo.TCC.Screens.BuretteDriveCalibration;

[Translation("TCC", "BuretteDriveScreen")]
public class BuretteDriveScreenTranslations:Translation
{
    public string Header
    {
        // The key is produced by nameof, so renaming a property also renames the key its text is
        // stored under.
        get => Get(nameof(Header));
        set => Set(value, nameof(Header));
    }

    public string Title
    {
        get => Get(nameof(Title));
        set => Set(value, nameof(Title));
    }

    public string Stroke
    {
        get => Get(nameof(Stroke));
        set => Set(value, nameof(Stroke));
    }

    public string BuretteStrokeLengthLabel
    {
        get => Get(nameof(BuretteStrokeLengthLabel));
        set => Set(value, nameof(BuretteStrokeLengthLabel));
    }

    public string BuretteStrokeLengthUnitLabel
    {
        get => Get(nameof(BuretteStrokeLengthUnitLabel));
        set => Set(value, nameof(BuretteStrokeLengthUnitLabel));
    }

    public string MaxRandomErrorLabel
    {
        get => Get(nameof(MaxRandomErrorLabel));
        set => Set(value, nameof(MaxRandomErrorLabel));
    }

    public string MaxSystematicErrorLabel
    {
        get => Get(nameof(MaxSystematicErrorLabel));
        set => Set(value, nameof(MaxSystematicErrorLabel));
    }

    public string Results
    {
        get => Get(nameof(Results));
        set => Set(value, nameof(Results));
    }

    public string Mean
    {
        get => Get(nameof(Mean));
        set => Set(value, nameof(Mean));
    }

    public string RandomError
    {
        get => Get(nameof(RandomError));
        set => Set(value, nameof(RandomError));
    }

    public string SystematicError
    {
        get => Get(nameof(SystematicError));
        set => Set(value, nameof(SystematicError));
    }

    public string ExpandedUncertainty
    {
        get => Get(nameof(ExpandedUncertainty));
        set => Set(value, nameof(ExpandedUncertainty));
    }

    public string NominalValue
    {
        get => Get(nameof(NominalValue));
        set => Set(value, nameof(NominalValue));
    }

    public string Measurements
    {
        get => Get(nameof(Measurements));
        set => Set(value, nameof(Measurements));
    }

    public string ResultUnit
    {
        get => Get(nameof(ResultUnit));
        set => Set(value, nameof(ResultUnit));
    }

    /// <summary>
    /// Default text for every property. The two error-limit labels carry their limit values inside
    /// the text itself, so changing a limit means editing these strings.
    /// </summary>
    protected override void Init()
    {
        Header = "Burette Drive Calibration";
        Title = "Burette Drive Calibration";
        Stroke = "Stroke";
        BuretteStrokeLengthLabel = "Burette Stroke Length:";
        // The stroke length unit and the expanded uncertainty header are in μm, while the mean,
        // errors, measurements and results are labelled in mm.
        BuretteStrokeLengthUnitLabel = "μm";
        MaxRandomErrorLabel = "Max Random Error: 0.0160 mm";
        MaxSystematicErrorLabel = "Max Systematic Error: 0.0650 mm";
        Results = "Results";
        Mean = "Mean [mm]";
        RandomError = "Random Error [mm]";
        SystematicError = "Systematic Error [mm]";
        ExpandedUncertainty = "Expanded Uncertainty [μm]";
        NominalValue = "Nominal value";
        Measurements = "Measurements [mm]";
        ResultUnit = "mm";
    }

    public BuretteDriveScreenTranslations()
    {}
}
