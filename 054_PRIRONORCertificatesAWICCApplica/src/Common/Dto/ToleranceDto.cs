/*
 * Holds an optional decimal tolerance and whether it is enabled.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.Common.Dto
{
    public class ToleranceDto
    {
        public decimal? Value { get; set; }
        public bool IsEnabled { get; set; }
    }
}
