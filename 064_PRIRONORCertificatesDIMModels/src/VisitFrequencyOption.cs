/*
 * Lists visit intervals from the most frequent, once a week, to the least, annually, so the values
 * 0 through 8 rise as visits grow rarer. Each member carries StringValue display text, and adding
 * an interval midway renumbers every member after it.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace PRIRONOR.Certificates.DIM.Models
{
    public enum VisitFrequencyOption
    {
        [StringValue("Once a week")]
        OnceAWeek,
        [StringValue("Every other week")]
        EveryOtherWeek,
        [StringValue("One a month")]
        OnceAMonth,
        [StringValue("Every 6 weeks")]
        Every6Weeks,
        [StringValue("Every other month")]
        EveryOtherMonth,
        [StringValue("Four times a year")]
        FourTimesAYear,
        [StringValue("Three times a year")]
        ThreeTimesAYear,
        [StringValue("Twice a year")]
        TwiceAYear,
        [StringValue("Annually")]
        Annually
    }
}
