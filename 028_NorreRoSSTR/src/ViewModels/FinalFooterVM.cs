/*
 * Final footer with no behaviour of its own; it only forwards the owning view model to its base.
 */
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.SSTR.ViewModels
{
    public class FinalFooterVM : FinalFooterViewModel
    {
        public FinalFooterVM(MiraCalBaseViewModel viewModel) : base(viewModel) { }
    }
}
