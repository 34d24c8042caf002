/*
 * Defines two placement choices, Inside and Outside, with no behavior.
 */
namespace NorreRo.Controls
{
    public enum AdornerPlacement
    {
        Inside,
        Outside
    }
}
