/*
 * Criteria that UncertanityCalibration.MatchComponent compares against: order, load and an
 * optional minimum value.
 */
namespace PRIRONOR.Certificates.Common.Models
{
    public class UncertanityFilter
    {
        public int Order { get; set; }

        public double Load { get; set; }

        public double? MinValue { get; set; }
    }
}
