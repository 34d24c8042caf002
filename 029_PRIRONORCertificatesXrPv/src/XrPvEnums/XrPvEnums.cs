namespace PRIRONOR.Certificates.XrPv.XrPvEnums
{
    /// <summary>
    /// Na records that a check does not apply. An unset result is modelled as null instead.
    /// </summary>
    public enum PassFailOptions
    {
        Pass,
        Fail,
        Na
    }

    /// <summary>
    /// Unit for Product.ConveyorSpeed.
    /// </summary>
    public enum ConveyorSpeedUomOptions
    {
        MetersPerMinute,
        FeetPerMinute
    }
}
