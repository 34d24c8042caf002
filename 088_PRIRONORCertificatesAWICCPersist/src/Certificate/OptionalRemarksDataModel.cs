namespace PRIRONOR.Certificates.AWICC.Persistence.Models.Certificate
{
    /// <summary>
    /// Data model, which represents Optional Remarks data.
    /// </summary>
    public class OptionalRemarksDataModel
    {
        /// <summary>
        /// Each flag marks one ambient condition remark; nothing here keeps None exclusive of the
        /// other flags.
        /// </summary>
        public bool AmbientConditionNone { get; set; }

        public bool AmbientConditionAirDrafts { get; set; }

        public bool AmbientConditionUnstableStructure { get; set; }
    }
}
