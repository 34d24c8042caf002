/*
 * Test summary: the largest deviation, the range of errors from load, an optional maintenance Mpe,
 * and the results as strings.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEccentricies.Dto
{
    public sealed class TestResultsDto
    {
        public decimal MaximumDeviation { get; set; }

        public decimal RangeOfErrorFromLoad { get; set; }

        public decimal? MpeMaintenance { get; set; }

        public string RangeResult { get; set; }

        public string Result { get; set; }
    }
}
