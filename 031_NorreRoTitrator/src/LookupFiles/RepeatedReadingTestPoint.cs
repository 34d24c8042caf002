/*
 * Test point that adds a number of repeated readings.
 */
namespace NorreRo.Titrator.LookupFiles
{
    public class RepeatedReadingTestPoint : TestPoint
    {
    	public int NumberOfRepeatedReadings { get; set; }
    }
}
