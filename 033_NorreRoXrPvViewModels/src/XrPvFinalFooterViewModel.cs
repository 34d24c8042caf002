/*
 * Final-screen footer for XrPv that adds nothing to FinalFooterViewModel and only passes the view
 * model through.
 */
#region

using NorreRo.Core.ViewModels;

#endregion

namespace NorreRo.XrPv.ViewModels
{
    public class XrPvFinalFooterViewModel : FinalFooterViewModel
    {
        public XrPvFinalFooterViewModel(MiraCalBaseViewModel viewModel)
            : base(viewModel)
        {
        }
    }
}
