/*
 * Part names used by the profiles; each is a part lookup key and a translation-key suffix.
 */
namespace NorreRo.PCC.ViewModels.CalibrationAndMeasurement.ResTempChannel.ConfigProfiles
{
    public static class PartNames
    {
        public static readonly string[] ResHi = new[] { "ResHi1_Part", "ResHi2_Part", "ResHi3_Part" };
        public static readonly string[] ResLo = new[] { "ResLo1_Part", "ResLo2_Part", "ResLo3_Part" };
    }
}
