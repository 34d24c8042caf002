/*
 * Creates a restart dialog that is dismissable or not. Release accepts any WorkspaceModel, not
 * only the dialog type.
 */
using NorreRo.Engine.ViewModels;

namespace NorreRo.AWICC.Screens.NAWIControlInstrument.PreTest.ViewModel
{
    public interface INAWIControlInstrumentPreTestRestartFactory
    {
        NAWIRestartDialogViewModel CreateRestartDialog(bool dismissable);

        void Release(WorkspaceModel model);
    }
}
