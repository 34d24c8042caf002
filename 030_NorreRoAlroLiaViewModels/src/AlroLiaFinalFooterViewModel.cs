using NorreRo.Core.ViewModels;

namespace NorreRo.AlroLia.ViewModels
{
    /// <summary>
    /// Footer of the final screen: the core's final footer (back, save and close, cancel).
    /// </summary>
    public class AlroLiaFinalFooterViewModel : FinalFooterViewModel
    {
        public AlroLiaFinalFooterViewModel(MiraCalBaseViewModel viewModel) : base(viewModel)
        {
        }
    }
}
