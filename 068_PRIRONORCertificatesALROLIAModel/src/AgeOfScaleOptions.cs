namespace PRIRONOR.Certificates.ALROLIA.Models
{
    /// <summary>
    /// Age bands of the scale, in years.
    /// </summary>
    public enum AgeOfScaleOptions
    {
        LessThanFive,
        FiveToTen,
        TenToTwenty,
        MoreThanTwenty,
        // The device details screen's age bands.
        LessThanOneYear, OneYear, TwoThreeYears, MoreThanThreeYears
    }
}
