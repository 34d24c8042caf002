/*
 * Shared base for CwPv test-run screens: initialization refreshes translations, then repeats that
 * refresh whenever the translation collection changes, and user acceptance is always granted
 * without prompting.
 */
using NorreRo.CwPv.Calculations;

using NorreRo.Core.ViewModels;
using NorreRo.CwPv.Models;

namespace NorreRo.CwPv.ViewModels
{
    public abstract class CwPvBaseTestRunViewModel : BaseTestRunViewModel<ICwPvCertificate>
    {
        protected CwPvBaseTestRunViewModel(ICwPvCertificate certificate, string screenName) : base(certificate, screenName ) { }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            UpdateTranslations(false);
            Translations.CollectionChanged += (sender, e) => UpdateTranslations(false);
        }

        public override bool GetUserAcceptance()
        {
            return true;
        }
  
    }
}
