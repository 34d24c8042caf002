namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Service visit intervals, ordered from most to least frequent.
    /// </summary>
    public enum ServiceRecommendationFrequencyOptions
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
