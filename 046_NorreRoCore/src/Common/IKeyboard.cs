/*
 * Abstraction with a single operation that clears keyboard focus.
 */
namespace NorreRo.Core.Common
{
    public interface IKeyboard
    {
        void ClearFocus();
    }
}
