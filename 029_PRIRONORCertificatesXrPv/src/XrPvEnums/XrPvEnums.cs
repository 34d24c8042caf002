namespace PRIRONOR.Certificates.XrPv.XrPvEnums
{
    /// <summary>
    /// Na records that a check does not apply. An unset result is modelled as null instead.
    /// </summary>
    public enum PassFailOptions
    {
        Pass,
        Fail,
        Na,

        /// <summary>The na, under the name the screens use.</summary>
        NotApplicable = Na
    }

    /// <summary>
    /// Unit for Product.ConveyorSpeed.
    /// </summary>
    public enum ConveyorSpeedUomOptions
    {
        MetersPerMinute,
        FeetPerMinute,

        /// <summary>The screens' names of the two units.</summary>
        MeterPerMinute = MetersPerMinute,
        FootPerMinute = FeetPerMinute
    }
}
