/*
 * One volume value with absolute and standard deviation figures and a flag marking it default.
 */
namespace NorreRo.Titrator.LookupFiles
{
    public class SpecifiedVolume
    {
        public bool IsDefault { get; set; }
        public int Value { get; set; }
        public int AbsoluteDeviation { get; set; }
        public int StandardDeviation { get; set; }
    }
}
