/*
 * Wraps one conveyor's id and its selectable flag, raising SelectionChanged after every change to
 * IsSelected, whether ticked or cleared, so the owning lane can react.
 */
using System;
using NorreRo.Engine.ViewModels;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.CommonElements.ConveyorSelector.ViewModel
{
    public class ConveyorViewModel : NorreRo.Engine.ViewModels.ViewModel
    {
        public event EventHandler SelectionChanged;

        public ConveyorId ConveyorId { get; }

        public ViewModelProperty<bool> IsSelected { get; } = new ViewModelProperty<bool>(ViewModelPropertyOptions.ValidateOnChange);

        public ConveyorViewModel(ConveyorId conveyorId)
        {
            ConveyorId = conveyorId;
            // The sender is this view model rather than the property object, so handlers can cast
            // it to ConveyorViewModel.
            IsSelected.AfterChange += (sender, args) => SelectionChanged?.Invoke(this,EventArgs.Empty);
        }
    }
}
