using NorreRo.Core.ViewModels;
using NorreRo.CwPv.Models;

namespace NorreRo.CwPv.ViewModels
{
    public class CwPvGenericHeaderViewModel : GenericHeaderViewModel<ICwPvCertificate>
    {
        /// <summary>
        /// Constructor for the Generic Header
        /// </summary>
        /// <param name="viewModel"></param>
        public CwPvGenericHeaderViewModel(MiraCalBaseViewModel<ICwPvCertificate> viewModel, string screenName) : base(viewModel, screenName)
        {
        }
    }
}
