/*
 * Exposes the final screen's decision as a boolean ProceedToFinal property.
 */
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.AWICC.Screens.FinalScreen.ViewModel
{
    public interface IFinalScreenDecisionViewModel
    {
        ViewModelProperty<bool> ProceedToFinal { get; }
    }
}
