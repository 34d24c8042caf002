namespace PRIRONOR.Certificates.FLV.Models
{
    public enum ScaleType
    {
        /// <summary>
        /// Values are implicit and follow declaration order; the number in each name is not the
        /// enum value.
        /// </summary>
        StandardPlatter4,
        StandardPlatter6,
        StandardPlatter8,
        StandardPlatter10,
        StandardPlatter12,
        StandardPlatter14,
        Triangle3,
        Hopper3,
        Hanger0Skip,
        Rail3,
        ForkliftPallet2,
        RollingWeight1Way3,
        RollingWeight2Way6
    }
}
