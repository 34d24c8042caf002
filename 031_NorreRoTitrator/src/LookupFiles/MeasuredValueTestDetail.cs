/*
 * Test detail that adds a format string for uncertainty.
 */
namespace NorreRo.Titrator.LookupFiles
{
    public class MeasuredValueTestDetail : TestDetail
    {
        public string UncertaintyFormatString { get; set; }
    }
}
