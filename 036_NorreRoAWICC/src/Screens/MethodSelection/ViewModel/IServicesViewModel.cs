/*
 * Declares a view model holding a settable AwiccServices value that raises ServicesChanged, along
 * with the change-tracking contracts.
 */
using System;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.MethodSelection.ViewModel
{
    public interface IServicesViewModel : IChangeable, IChangeableElement
    {
        AwiccServices Services { get; set; }

        event EventHandler ServicesChanged;
    }
}
