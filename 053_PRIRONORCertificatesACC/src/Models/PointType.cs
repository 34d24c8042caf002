namespace PRIRONOR.Certificates.ACC.Models
{
    /// <summary>
    /// None marks a point with no OIML role.
    /// </summary>
    public enum PointType
    {
        None,
        OimlMin,                    // Min
        TenPercentOfMaxCapacity,    // 10% Max Capacity
        OimlMpeSwitchingPoint,      // MPE Switching Point
        OimlMax
    }
}
