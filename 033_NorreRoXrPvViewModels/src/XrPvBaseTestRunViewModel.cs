using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.XrPv.XrPvModels.Contracts;

namespace NorreRo.XrPv.ViewModels
{
    /// <summary>
    /// XrPvBaseTestRunViewModel Class
    /// </summary>
    public abstract class XrPvBaseTestRunViewModel : BaseTestRunViewModel<IXrPvCertificate>
    {
        #region Constructor
        /// <param name="certificate">The certificate. Cannot be null</param>
        /// <param name="screenName">The screen name. Cannot be null or empty</param>
        /// <exception cref="System.ArgumentNullException"></exception>
        protected XrPvBaseTestRunViewModel(IXrPvCertificate certificate, string screenName)
            : base(certificate, screenName)
        { }
        #endregion //Constructor

        /// <summary>
        /// User acceptance is always granted for XrPv test runs.
        /// </summary>
        public override bool GetUserAcceptance()
        {
            return true;
        }
    }
}
