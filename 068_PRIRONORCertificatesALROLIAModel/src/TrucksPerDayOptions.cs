namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Bands of daily truck traffic.
    /// </summary>
    public enum TrucksPerDayOptions
    {
        LessThanFifty,
        FiftyToOneHundred,
        OneHundredToTwoHundred,
        TwoHundredToThreeHundred,
        ThreeHundredToFourHundred,
        MoreThanFourHundred,
        // The device details screen's bands (under 50 up to over 1000).
        _100, _250, _500, _1000, GreaterThan1000,
        LessThan50 = LessThanFifty
    }
}
