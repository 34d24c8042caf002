using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.PPM.Models.Contracts;

namespace NorreRo.PPM.ViewModels
{
    /// <summary>
    /// Table of Contents Header View Model.
    /// </summary>
    public class TOCHeaderVM : HeaderVM
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="viewModel">The calling view model.</param>
        /// <param name="screenName">The screen name.</param>
        public TOCHeaderVM(MiraCalBaseViewModel<IPPMCertificate> viewModel, string screenName) : base(viewModel, screenName)
        {
        }

        /// <summary>
        /// Uses a second screen-title key so the contents page shows a different title from the
        /// other screens sharing this header; a missing key fails on lookup.
        /// </summary>
        public override string ScreenTitle => this.Translations["Label_ScreenTitle2"];
    }
}
