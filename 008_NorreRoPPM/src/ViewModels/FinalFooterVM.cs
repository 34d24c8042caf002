using NorreRo.Core.ViewModels;

namespace NorreRo.PPM.ViewModels
{
    /// <summary>
    /// ViewModel used to handle the generic footer, but where the only button is "Finish".
    /// </summary>
    public class FinalFooterVM : FinalFooterViewModel
    {
        /// <summary>
        /// Passes the calling view model to the base footer, which supplies the single Finish
        /// button behaviour.
        /// </summary>
        public FinalFooterVM(MiraCalBaseViewModel viewModel)
            : base(viewModel)
        {
        }
    }
}
