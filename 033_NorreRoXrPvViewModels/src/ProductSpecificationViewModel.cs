using NorreRo.XrPv.ViewModels.Tests;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;

namespace NorreRo.XrPv.ViewModels
{
    /// <summary>
    /// ProductSpecificationViewModel Class
    /// </summary>
    public class ProductSpecificationViewModel : XrPvBaseTestRunViewModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="certificate">The certificate. Cannot be null</param>
        /// <param name="screenName">The screen name. Cannot be null or empty</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        public ProductSpecificationViewModel(IXrPvCertificate certificate, string screenName)
            : base(certificate, screenName)
		{
		    Header = new XrPvCertificateHeaderViewModel(this, screenName);
		    Footer = new XrPvGenericFooterViewModel(this);
		}
        
        #region Overrides of BaseViewModel
        /// <summary>
        /// Initializes the view model with the IXrPvCertificate backing.
        /// </summary>
        /// <exception cref="System.InvalidOperationException"><c>IXrPvCertificate</c> component is null.</exception>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();

            // The screen holds a single test at position 0, which reports its validity back to
            // this view model.
            var instanceViewModel0 = new ProductSpecificationTestViewModel(this, 0);
            instanceViewModel0.AddIsValidListener(this);
            AddTest(instanceViewModel0);
        }
        #endregion //Overrides of BaseViewModel
    }
}
