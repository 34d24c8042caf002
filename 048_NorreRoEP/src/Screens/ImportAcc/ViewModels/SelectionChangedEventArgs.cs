/*
 * Event data carrying whether an item became selected or deselected.
 */
using System;

namespace NorreRo.EP.Screens.ImportAcc.ViewModels
{
    public class SelectionChangedEventArgs : EventArgs
    {
        public bool IsSelected { get; }

        public SelectionChangedEventArgs(bool isSelected)
        {
            IsSelected = isSelected;
        }
    }
}
