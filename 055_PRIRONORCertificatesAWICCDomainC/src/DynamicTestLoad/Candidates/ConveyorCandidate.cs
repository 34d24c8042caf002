namespace PRIRONOR.Certificates.AWICC.Domain.Context.DynamicTestLoad.Candidates
{
    /// <summary>
    /// A conveyor of the device as the package rules need it: its number, its length and whether it is the sum scale.
    /// </summary>
    public class ConveyorCandidate
    {
        public int Number { get; set; }
        public decimal Length { get; set; }
        public bool SumScale { get; set; }
    }
}
