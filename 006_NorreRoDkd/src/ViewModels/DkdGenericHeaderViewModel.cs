/*
 * Fixes the generic header's certificate type to the DKD certificate and passes the view model and
 * screen name through.
 */
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Models;

namespace NorreRo.Dkd.ViewModels
{
    public class DkdGenericHeaderViewModel : GenericHeaderViewModel<IDkdCertificate>
    {
        public DkdGenericHeaderViewModel(MiraCalBaseViewModel<IDkdCertificate> viewModel, string screenName)
            : base(viewModel, screenName)
        {
        }
    }
}
