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
        Annually,
        // The service recommendation screen's frequencies (names of the same frequency above are aliases).
        FiveTimesAnnually, YearlyOrBiannually, UnknownOption,
        Weekly = OnceAWeek, Monthly = OnceAMonth, SixTimesAnnually = EveryOtherMonth, Quarterly = FourTimesAYear, FourTimesAnnually = FourTimesAYear, Triannually = ThreeTimesAYear
    }
}
