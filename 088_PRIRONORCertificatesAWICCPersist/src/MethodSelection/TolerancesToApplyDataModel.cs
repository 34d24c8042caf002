namespace PRIRONOR.Certificates.AWICC.Persistence.Models.MethodSelection
{
    /// <summary>
    /// Each tolerance is a separate flag; nothing here enforces that only one is chosen.
    /// </summary>
    public sealed class TolerancesToApplyDataModel
    {
        public bool None { get; set; }
        public bool OimlInitial { get; set; }
        public bool OimlInService { get; set; }
        public bool NistAcceptance { get; set; }
        public bool NistMaintenance { get; set; }
        public bool CustomTolerance { get; set; }
    }
}
