/*
 * Declares a belt-characteristics view model that can be validated and tracked for changes, with
 * read-only toggling, asynchronous saving and clearing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.DynamicTests.DynamicTestLoadCalibration.ViewModel.Models
{
    public interface IBeltCharacteristicsViewModel : IValidable, IChangeableElement, IDisposable
    {
        void SetReadOnlyFlag(bool setFlag);

        Task Save(CancellationToken cancellationToken);

        void ClearValues();
    }
}
