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
    }
}
