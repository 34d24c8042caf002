namespace PRIRONOR.Certificates.VSC.Models.Device
{
    /// <summary>
    /// Describes the number of trucks per day going through the facility.
    /// </summary>
    public enum TrucksPerDayOptions
    {
        /// <summary>
        /// Less than 50
        /// </summary>
        LessThanFifty,

        /// <summary>
        /// 50 to 100
        /// </summary>
        FiftyToOneHundred,

        /// <summary>
        /// 100 to 200
        /// </summary>
        OneHundredToTwoHundred,

        /// <summary>
        /// 200 to 300
        /// </summary>
        TwoHundredToThreeHundred,

        /// <summary>
        /// 300 to 400
        /// </summary>
        ThreeHundredToFourHundred,

        /// <summary>Greater than 400</summary>
        MoreThanFourHundred,

        // The bands the device details screen lists: under 10, 11-25, 26-50, 51-99, 100-149,
        // over 150.
        Lessthanten,
        Between11And25,
        Between26And50,
        Between51And99,
        Between100And149,
        Morethan150
    }
}
