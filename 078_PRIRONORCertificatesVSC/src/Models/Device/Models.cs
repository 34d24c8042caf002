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
        Scoreboard, Printer, Computer
    }

    public enum LoadCellTypes
    {
        AnalogCanister, AnalogShearBeam, AnalogRockerPin, AnalogSType, AnalogWeighbar, Digital, Hydraulic, PowerCell
    }

    /// <summary>
    /// Explicit values keep stored ages stable; bands run from under five years to over twenty.
    /// </summary>
    public enum AgeOfScaleOptions
    {
        LessThanFive = 0,
        FiveToTen = 1,
        TenToTwenty = 2,
        MoreThanTwenty = 3
    }

    public enum ApproachMaterials
    {
        Concrete = 0,
        Asphalt = 1,
        Aggregate = 2
    }

    public enum DeckMaterials
    {
        Steel = 0,
        Concrete = 1,
        Timber = 2
    }

    public enum FoundationTypes
    {
        AboveGround = 0,
        Pit = 1,
        PartialPit = 2
    }

}
