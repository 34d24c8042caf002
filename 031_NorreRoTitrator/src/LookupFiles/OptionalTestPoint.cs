/*
 * Test point subclass with no members; only its type distinguishes it.
 */
namespace NorreRo.Titrator.LookupFiles
{
    public class OptionalTestPoint : TestPoint
    {
    }
}
