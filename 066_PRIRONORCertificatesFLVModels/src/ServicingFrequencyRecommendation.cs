/*
 * Nine servicing frequencies, ordered from the most frequent, OnceAWeek (0), to Annually (8).
 */
namespace PRIRONOR.Certificates.FLV.Models
{
   
    public enum ServicingFrequencyRecommendation
    {
        OnceAWeek,
        EveryOtherWeek,
        OnceAMonth,
        Every6Weeks,
        EveryOtherMonth,
        FourTimesAYear,
        ThreeTimesAYear,
        TwiceAYear,
        Annually
    }
}
