/*
 * Builds a MiraCalBaseViewModel for a given Screen description.
 */
using NorreRo.Core.ViewModels;

namespace NorreRo.Core
{
    public interface IScreenFactory
    {
        MiraCalBaseViewModel CreateScreen(Screen screenInfo);
    }
}
