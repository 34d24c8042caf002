using NorreRo.Core.ViewModels;

namespace NorreRo.Barcode.ViewModel
{
    /// <summary>
    /// Footer of the barcode final screen; behaviour comes from the base final footer.
    /// </summary>
    public class BarcodeFinalFooterViewModel : FinalFooterViewModel
    {
        public BarcodeFinalFooterViewModel(MiraCalBaseViewModel viewModel) : base(viewModel)
        {
        }
    }
}
