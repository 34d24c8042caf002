/*
 * MID options in two optional parts: conformity data about approval, limits and supply, and
 * software versions and ids per component. In the conformity part, several numeric fields are
 * non-nullable and read as 0 when absent.
 */
namespace PRIRONOR.Certificates.AWICC.Infrastructure.External.SpecData.Models;

[Serializable]
public class MIDOptionsSpecData
{
    public MIDOptionsConformitySpecData? Conformity { get; set; }

    public MIDOptionsSoftwareSpecData? Software { get; set; }
}

[Serializable]
public class MIDOptionsConformitySpecData
{
    public string? MIDTechnicianNumber { get; set; }

    public string? ApprovalNumber { get; set; }

    public bool PostalScale { get; set; }

    /// <summary>
    /// Non-nullable, so a missing year reads as 0 rather than null.
    /// </summary>
    public int YearOfManufacture { get; set; }

    public string? MIDType { get; set; }

    /// <summary>
    /// MinimumWeight, MaximumWeight and MinWeighingCell default to 0 when not supplied, unlike the
    /// nullable TareValue below.
    /// </summary>
    public decimal MinimumWeight { get; set; }

    public decimal MaximumWeight { get; set; }

    public string? WeighCell { get; set; }

    public decimal MinWeighingCell { get; set; }

    public string? TemperatureLimit { get; set; }

    public string? PowerSupply { get; set; }

    public string? Frequency { get; set; }

    public string? AdditiveTare { get; set; }

    public decimal? TareValue { get; set; }
}

[Serializable]
public class MIDOptionsSoftwareSpecData
{
    /// <summary>
    /// The version and id properties below form matching pairs for the same five components.
    /// </summary>
    public string? SortwareVersionHMI { get; set; }

    public string? SortwareVersionLoadcell { get; set; }

    public string? SortwareVersionXRTCCore { get; set; }

    public string? SortwareVersionXupdater { get; set; }

    public string? SortwareVersionOctoCSM { get; set; }

    public string? SortwareIdHMI { get; set; }

    public string? SortwareIdLoadcell { get; set; }

    public string? SortwareIdXRTCCore { get; set; }

    public string? SortwareIdXupdater { get; set; }

    public string? SortwareIdOctoCSM { get; set; }
}
