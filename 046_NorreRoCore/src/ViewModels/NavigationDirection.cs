/*
 * Serializable navigation direction: none, next or previous, numbered zero to two.
 */
using System;

namespace NorreRo.Core.ViewModels
{
    [Serializable]
    public enum NavigationDirection
    {
        None = 0,
        Next = 1,
        Previous = 2,
    }
}
