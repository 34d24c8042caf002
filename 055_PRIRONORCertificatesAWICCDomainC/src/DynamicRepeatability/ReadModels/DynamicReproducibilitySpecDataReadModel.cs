namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicRepeatability.ReadModels
{
    /// <summary> The stored number of weighings of an article's reproducibility test. </summary>
    public class DynamicReproducibilitySpecDataReadModel
    {
        public int NumberOrRepeatedWeighings { get; set; }
    }
}
