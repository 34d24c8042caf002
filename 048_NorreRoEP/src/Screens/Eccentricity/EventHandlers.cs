/*
 * Event data classes for a reading at a given position gaining focus, or the mouse entering it,
 * with a direct-connection flag.
 */
using System;

namespace NorreRo.EP.Screens.Eccentricity
{
    public class ReadingGotFocusEventArgs : EventArgs
    {
        public int Position { get; init; }
    }

    public class ReadingMouseEnteredEventArgs : EventArgs
    {
        public int Position { get; init; }
        public bool DirectConnectionEnabled { get; init; }

    }
}
