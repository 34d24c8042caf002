/*
 * A wizard screen model exposing a CanBeRestarted property flag.
 */
using PRIRONOR.WPF.MVVM.ModelProperty;

namespace NorreRo.Engine.ViewModels.Wizard
{
    public interface IRestartableDefinedWizardViewModel : IWizardViewModel
    {
        ViewModelProperty<bool> CanBeRestarted { get; }
    }
}
