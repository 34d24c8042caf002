/*
 * Shared base for non-test screens bound to a certificate. Only the constructor that takes a
 * certificate hooks OnMovingNext, so moving forward runs the specification's VerifyChanges with
 * this view model. The parameterless constructor leaves that hook off.
 */
using System.Linq.Expressions;
using NorreRo.Core.Common;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Common;
using PRIRONOR.Certificates.Common.Models;
using PRIRONOR.Certificates.Common.Utils;
using PRIRONOR.Certificates.ALROLIA.Models;

namespace NorreRo.AlroLia.ViewModels
{
    /// <summary>
    /// Base for ALROLIA non-test screens bound to an ALROLIA certificate.
    /// </summary>
    public abstract class AlroLiaBaseViewModel : MiraCalBaseViewModel<IOVscCertificate>
    {
        protected AlroLiaBaseViewModel()
        {
        }

        protected AlroLiaBaseViewModel(IOVscCertificate certificate, string screenName)
            :
                base(certificate, screenName)
        {
            OnMovingNext += () =>
            {
                CurrentCertificate.Specification.VerifyChanges(this);
            };
        }
       
        protected virtual void ScreenEventManagerOnTranslationsChanged(ObservableDictionary<string, string> translations)
        {
            RaisePropertyChanged(() => Translations);
        }

        /// <summary>
        /// Translations are updated, with false as the argument, only after base initialization has
        /// run.
        /// </summary>
        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            UpdateTranslations(false);
        }

        /// <summary>
        /// Always accepts, so these screens never block on user acceptance.
        /// </summary>
        public override bool GetUserAcceptance()
        {
            return true;
        }
    }
}
