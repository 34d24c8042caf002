namespace PRIRONOR.Certificates.AWICC.Domain.Context.MethodSelections.ValueObjects
{
    /// <summary>
    /// The tolerance choices of the method selection (one of them is applied).
    /// </summary>
    public enum TolerancesToApplyType
    {
        None,
        OimlInitial,
        OimlInService,
        NistAcceptance,
        NistMaintenance,
        CustomTolerance
    }
}
