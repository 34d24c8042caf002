using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;

namespace NorreRo.XrPv.ViewModels
{
    /// <summary>
    /// XrPvBaseViewModel Class
    /// </summary>
    public abstract class XrPvBaseViewModel : MiraCalBaseViewModel<IXrPvCertificate>
    {
        /// <summary>
        /// Empty Constructor
        /// </summary>
        protected XrPvBaseViewModel()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="certificate">The certificate. Cannot be null</param>
        /// <param name="screenName">The screen name. Cannot be null or empty</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        protected XrPvBaseViewModel(IXrPvCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            //Save the reference. Test may need it later. Parent ViewModel still need to call
            //InitializeViewModel if they wish to.
        }

        /// <summary>
        /// This method will call to ask for all the childern
        /// viewmodel to return their test result. Child will override this 
        /// to return test result or default
        /// </summary>
        /// <returns>bool</returns>
        public override bool GetUserAcceptance()
        {
            // User acceptance is always granted here; derived view models may override this to
            // return a test result.
            return true;
        }
    }
}
