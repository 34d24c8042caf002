using PRIRONOR.Certificates.Common.Utils;

// ReSharper disable once CheckNamespace

namespace PRIRONOR.Certificates.VSC.Models.Device
{
    /// <summary>
    /// Unit for PlatformSize, which is free text.
    /// </summary>
    public enum PlatformUnitOfMeasures
    {
        Feet, Meters, Yards
    }

    public enum PeripheralTypes
    {
        Scoreboard, Printer, Computer,
        // The choices the device screen lists besides those above.
        None, Other
    }

    public enum LoadCellTypes
    {
        AnalogCanister, AnalogShearBeam, AnalogRockerPin, AnalogSType, AnalogWeighbar, Digital, Hydraulic, PowerCell,
        // The choices the device screen lists besides Hydraulic.
        None, MT46, Strain, Pneumatic, Electromagnetic, NotVisible, Other
    }

    /// <summary>
    /// Explicit values keep stored ages stable; bands run from under five years to over twenty.
    /// </summary>
    public enum AgeOfScaleOptions
    {
        LessThanFive = 0,
        FiveToTen = 1,
        TenToTwenty = 2,
        MoreThanTwenty = 3,
        // The bands the device details screen lists (under one year to over ten).
        Lessthanoneyear = 4,
        Betweenoneandfiveyears = 5,
        Betweenfiveandtenyears = 6,
        Morethantenyears = 7
    }

    public enum ApproachMaterials
    {
        Concrete = 0,
        Asphalt = 1,
        Aggregate = 2,
        Other = 3
    }

    public enum DeckMaterials
    {
        Steel = 0,
        Concrete = 1,
        Timber = 2,
        // The device details screen's choices besides Concrete.
        Asphalt = 3,
        Other = 4
    }

    public enum FoundationTypes
    {
        AboveGround = 0,
        Pit = 1,
        PartialPit = 2,
        // The device details screen's choices.
        Concrete = 3,
        Rock = 4,
        Other = 5
    }

}
