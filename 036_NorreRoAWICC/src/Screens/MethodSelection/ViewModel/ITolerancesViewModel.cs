/*
 * Declares a tolerances view model that receives the selected services. It is initialized with a
 * standard tolerance and a custom flag, and returns that pair.
 */
using System;
using PRIRONOR.Certificates.AWICC.SharedTypes;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.MethodSelection.ViewModel
{
    public interface ITolerancesViewModel : IValidable, IChangeableElement, IDisposable
    {
        void SetServices(AwiccServices services);

        void Init(AwiccStandardTolerance standardTolerance, bool customTolerance);

        (AwiccStandardTolerance standardTolerance, bool customTolerance) GetTolerances();
    }
}
