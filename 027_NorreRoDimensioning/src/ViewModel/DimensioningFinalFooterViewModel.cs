/*
 * Dimensioning final footer that adds nothing of its own and passes its view model to the base.
 */
using NorreRo.Core.ViewModels;

namespace NorreRo.Dimensioning.ViewModel
{
    public class DimensioningFinalFooterViewModel : FinalFooterViewModel
    {
        #region Constructors

        public DimensioningFinalFooterViewModel(MiraCalBaseViewModel viewModel) : base(viewModel)
        {
        }

        #endregion Constructors
    }
}
