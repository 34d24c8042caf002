using NorreRo.Core.ViewModels;

namespace NorreRo.Vsc.ViewModels
{
    /// <summary>
    /// Footer of the final screen: the core's final footer (back, save and close, cancel).
    /// </summary>
    public class VscFinalFooterViewModel : FinalFooterViewModel
    {
        public VscFinalFooterViewModel(MiraCalBaseViewModel viewModel) : base(viewModel)
        {
        }
    }
}
