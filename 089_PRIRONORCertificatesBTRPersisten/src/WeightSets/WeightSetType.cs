namespace PRIRONOR.Certificates.BTR.Persistence.Models.WeightSets
{
    /// <summary>
    /// Specifies the type of weights this instance contains.
    /// </summary>
    public enum WeightSetType
    {
        /// <summary>
        /// Serialized by name; members must not be renamed.
        /// </summary>
        Oiml, Astm, Nist, OimlWeightBasket,

        MassWeightSetType,

        TorqueWeightSetType,

        NoSetValue,

        VolumeWeightSetType
    }
}
