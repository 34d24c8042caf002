/*
 * Dimensioning certificate footer that adds no behaviour of its own, only forwarding the view
 * model to GenericFooterViewModel.
 */
using NorreRo.Core.ViewModels;

namespace NorreRo.Dimensioning.ViewModel
{
    public class DimensioningGenericCertificateFooterViewModel : GenericFooterViewModel
    {
        #region Constructors

        public DimensioningGenericCertificateFooterViewModel(MiraCalBaseViewModel viewModel) : base(viewModel)
        {
        }

        #endregion Constructors
    }
}
