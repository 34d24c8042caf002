using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using NorreRo.Dkd.Models;
using PRIRONOR.Certificates.Common.Utils;

namespace NorreRo.Dkd.ViewModels
{
    // This was isolated to it's own abstract class to avoid multiple inheritance problem.
    // Having these constructors in baseviewmodel was creating two target constructors when derived from BaseTestRunViewModel.
    // It was not being resolved correctly by CastleWindsor.
    public abstract class DkdBaseTestRunViewModel : BaseTestRunViewModel<IDkdCertificate>
    {
        /// <summary>
        /// Keeping a single constructor here lets Castle Windsor resolve derived test runs without
        /// meeting two candidate constructors.
        /// </summary>
        protected DkdBaseTestRunViewModel(IDkdCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            // Each time the screen is entered, suggested weights for the current test are
            // recomputed, because the selected weights may have changed on another screen.
            OnEntering += Entering;
        }

        private void Entering()
        {
            (CurrentTest as DkdBaseTestWithTestLoadViewModel)?.RefreshWeights();
        }

        #region Implementation

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            UpdateTranslations();
            // The watermark text is read again whenever translations change, so a language switch
            // updates it.
            Translations.CollectionChanged += (sender, e) => UpdateTranslations();
            OnCurrentTestChanged += test =>
            {
                // Tests without a test load leave the footer as it was.
                if (test is DkdBaseTestWithTestLoadViewModel)
                    ContentFooter = ((DkdBaseTestWithTestLoadViewModel)test).DefaultWeightsForTestLoad;
            };
        }

        /// <summary>
        /// Dkd test runs never ask for user acceptance before moving on.
        /// </summary>
        public override bool GetUserAcceptance() => true;

        private void UpdateTranslations() => WaterMarkText = CurrentCertificate.IsSample ? Translations["Sample"] : CurrentCertificate.IsWorksheet ? Translations["Worksheet"] : null;

        #endregion Implementation
    }
}
