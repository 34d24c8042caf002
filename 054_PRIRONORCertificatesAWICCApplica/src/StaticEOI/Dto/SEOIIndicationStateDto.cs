/*
 * Adds an enabled flag, true unless set otherwise, to an indication summary built through the base
 * record's constructor.
 */
namespace PRIRONOR.Certificates.AWICC.Application.Context.StaticEOI.Dto
{
    public record SEOIIndicationStateDto : SEOIIndicationSummaryDto
    {
        #region Properties

        public bool IsEnabled { get; init; } = true;

        #endregion

        #region Constructor and Destructor

        public SEOIIndicationStateDto(SEOIIndicationSummaryDto original) : base(original)
        {
        }

        #endregion
    }
}
