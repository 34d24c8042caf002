/*
 * Mutable record for one numbered range: Capacity and D always hold a decimal, while
 * HighResolution and E may be null when unset.
 */
namespace PRIRONOR.Certificates.AWICC.Domain.Context.CertificatesInitialization.ReadModels
{
    public record ConveyorHeaderRangeInfoReadModel
    {
        public int RangeNumber { get; set; }

        public decimal Capacity { get; set; }

        public decimal D { get; set; }
        public decimal? HighResolution { get; set; }

        public decimal? E { get; set; }
    }
}
