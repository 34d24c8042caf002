/*
 * Record adding an integer RangeNo to the shared static test id model.
 */
namespace PRIRONOR.Certificates.AWICC.Persistence.Models.StaticRepeatability
{
    public record StaticRepeatabilityTestIdDataModel : Common.CertificateStaticTestIdDataModel
    {
        /// <summary>
        /// Defaults to 0 unless set.
        /// </summary>
        public int RangeNo { get; set; }
    }
}
