/*
 * Shared base for CwPv screens: the certificate-taking constructor makes moving to the next screen
 * run the specification's VerifyChanges against this view model, and initialization keeps
 * translations refreshed and notified.
 */
using NorreRo.CwPv.Calculations;

using NorreRo.Core.ViewModels;
using NorreRo.CwPv.Models;

namespace NorreRo.CwPv.ViewModels
{
    public abstract class CwPvBaseViewModel : MiraCalBaseViewModel<ICwPvCertificate>
    {
        /// <summary>
        /// This constructor registers no OnMovingNext handler, so instances built through it skip
        /// the specification check.
        /// </summary>
        protected CwPvBaseViewModel() : base()
        { }
        protected CwPvBaseViewModel(ICwPvCertificate certificate, string screenName) : base(certificate, screenName )
        {
            OnMovingNext += () => CurrentCertificate.Specification.VerifyChanges(this);
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            UpdateTranslations();
            Translations.CollectionChanged += (sender, e) => UpdateTranslations();
        }

        public override bool GetUserAcceptance()
        {
            return true;
        }

        private void UpdateTranslations()
        {
            UpdateTranslations(false);
            RaisePropertyChanged(() => Translations);
        }
    }
}
