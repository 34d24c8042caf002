/*
 * A validable, changeable panel with an integer position and its own Dispose method.
 */
using PRIRONOR.WPF.MVVM;

namespace NorreRo.AWICC.Screens.PerformanceVerification
{
    public interface IPerformanceVerificationPanelViewModel : IValidable, IChangeableElement
    {
        int Position { get; }
        
        void Dispose();
    }
}
