using System;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.ALROLIA.Models;

namespace NorreRo.AlroLia.ViewModels
{
  /// <summary>
  /// HeaderViewModel is ViewModel representing a header part of the page
  /// </summary>
  public class HeaderViewModel : GenericHeaderViewModel<IOVscCertificate>
  {
    #region Constructor
    /// <summary>
    /// Constructor of HeaderViewModel
    /// </summary>
    /// <param name="viewModel">Certificate represented by ViewModel</param>
    public HeaderViewModel(MiraCalBaseViewModel<IOVscCertificate> viewModel, String screenName)
      : base(viewModel, screenName)
    {
    }
    #endregion
  }
}
