/*
 * Generic footer for XrPv that adds nothing to GenericFooterViewModel and only passes the view
 * model through.
 */
#region

using NorreRo.Core.ViewModels;

#endregion

namespace NorreRo.XrPv.ViewModels
{
    public class XrPvGenericFooterViewModel : GenericFooterViewModel
    {
        public XrPvGenericFooterViewModel(MiraCalBaseViewModel viewModel)
            : base(viewModel)
        {
        }
    }
}
