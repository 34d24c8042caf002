namespace NorreRo.AWICC.Screens.CorrectionFactors
{
    /// <summary>
    /// A correction indication that tells its ICorrectionFactorIndicationObserver when it changed.
    /// </summary>
    public interface ICorrectionFactorIndicationObservable : ICorrectionIndication
    {
    }
}
