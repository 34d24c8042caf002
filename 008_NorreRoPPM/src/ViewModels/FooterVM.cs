using NorreRo.Core.ViewModels;

namespace NorreRo.PPM.ViewModels
{
    /// <summary>
    /// ViewModel used to handle the generic footer.
    /// </summary>
    public class FooterVM : GenericFooterViewModel
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        public FooterVM(MiraCalBaseViewModel viewModel)
            : base(viewModel)
        {
        }
    }
}
