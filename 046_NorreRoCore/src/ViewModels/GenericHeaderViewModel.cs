using System;
using PRIRONOR.Certificates.Common.Models;

namespace NorreRo.Core.ViewModels
{
    /// <summary>
    /// The header of a screen of a certificate of type T: the base header over the screen's view
    /// model, named by the screen.
    /// </summary>
    [Serializable]
    public class GenericHeaderViewModel<T> : BaseHeaderViewModel
        where T : ICertificate<ICertificateCustomer, ICertificateDevice, ISpecificationData>
    {
        public GenericHeaderViewModel(MiraCalBaseViewModel<T> viewModel, string screenName) : base(viewModel)
        {
            ScreenName = screenName;
        }
    }
}
