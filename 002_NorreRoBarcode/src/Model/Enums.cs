/*
 * Defines the option sets used by the barcode model. Each enum member has an explicit integer
 * value and a StringValue text for display. The explicit numbers fix each member's integer, so
 * reordering the members does not change them.
 */
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Barcode.Model
{
    /// <summary>
    /// Position enumeration options
    /// </summary>
    public enum Position
    {
        [StringValue("Top")]
        Top = 0,
        [StringValue("Front")]
        Front = 1,
        [StringValue("Left")]
        Left = 2,
        [StringValue("Right")]
        Right = 3,
        [StringValue("Rear")]
        Rear = 4
    }

    /// <summary>
    /// Pairs each Position with a Left, Center or Right column, following Position order. A value
    /// therefore equals the Position number times three plus the column (0, 1 or 2); for example,
    /// RightCenter is 3 × 3 + 1 = 10.
    /// </summary>
    public enum ReadingMergingOption
    {
        [StringValue("Top - Left")]
        TopLeft = 0,
        [StringValue("Top - Center")]
        TopCenter = 1,
        [StringValue("Top - Right")]
        TopRight = 2,
        [StringValue("Front - Left")]
        FrontLeft = 3,
        [StringValue("Front - Center")]
        FrontCenter = 4,
        [StringValue("Front - Right")]
        FrontRight = 5,
        [StringValue("Left - Left")]
        LeftLeft = 6,
        [StringValue("Left - Center")]
        LeftCenter = 7,
        [StringValue("Left - Right")]
        LeftRight = 8,
        [StringValue("Right - Left")]
        RightLeft = 9,
        [StringValue("Right - Center")]
        RightCenter = 10,
        [StringValue("Right - Right")]
        RightRight = 11,
        [StringValue("Rear - Left")]
        RearLeft = 12,
        [StringValue("Rear - Center")]
        RearCenter = 13,
        [StringValue("Rear - Right")]
        RearRight = 14,
    }

    /// <summary>
    /// Yes/No/NA tri-state enumeration options
    /// </summary>
    public enum YesNoNaOption
    {
        /// <summary>
        /// Yes is 0, so a default YesNoNaOption is Yes. Both pass enums instead put N/A at 0 and
        /// default to it.
        /// </summary>
        [StringValue("Yes")]
        Yes = 0,
        [StringValue("No")]
        No = 1,
        [StringValue("N/A")]
        Na = 2
    }

    /// <summary>
    /// Pass/Fail/NA enumeration options
    /// </summary>
    public enum PassAdjustedFailNaOption
    {
        /// <summary>
        /// The pairs cover each combination where the second result is no better than the first,
        /// ranking Pass, then Adjusted, then Failed. This gives six pairs after N/A.
        /// </summary>
        [StringValue("N/A")]
        Na = 0,
        [StringValue("Pass/Pass")]
        PassPass = 1,
        [StringValue("Pass/Adjusted")]
        PassAdjusted = 2,
        [StringValue("Pass/Failed")]
        PassFailed = 3,
        [StringValue("Adjusted/Adjusted")]
        AdjustedAdjusted = 4,
        [StringValue("Adjusted/Failed")]
        AdjustedFailed = 5,
        [StringValue("Failed/Failed")]
        FailedFailed = 6

    }

    /// <summary>
    /// Holds the single results that the paired option combines, with the same N/A at 0.
    /// </summary>
    public enum PassAdjustedFailNaSingleOption
    {
        [StringValue("N/A")]
        Na = 0,
        [StringValue("Pass")]
        Pass = 1,
        [StringValue("Adjusted")]
        Adjusted = 2,
        [StringValue("Failed")]
        Failed = 3

    }


    /// <summary>
    /// Visit frequency enumeration options
    /// </summary>
    public enum VisitFrequencyOption
    {
        /// <summary>
        /// Members run from most to least frequent, weekly through annually.
        /// </summary>
        [StringValue("Once a week")]
        OnceAWeek = 0,
        [StringValue("Every other week")]
        EveryOtherWeek = 1,
        [StringValue("One a month")]
        OnceAMonth = 2,
        [StringValue("Every 6 weeks")]
        Every6Weeks = 3,
        [StringValue("Every other month")]
        EveryOtherMonth = 4,
        [StringValue("Four times a year")]
        FourTimesAYear = 5,
        [StringValue("Three times a year")]
        ThreeTimesAYear = 6,
        [StringValue("Twice a year")]
        TwiceAYear = 7,
        [StringValue("Annually")]
        Annually = 8
    }
}
