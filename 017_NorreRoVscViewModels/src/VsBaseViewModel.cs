/*
 * Vehicle scale base for ordinary screens. When the user moves to the next screen, the
 * certificate's specification checks the changes made on this view model. Translations are
 * refreshed after base initialization.
 */
using PRIRONOR.Certificates.VSC.Models;
using NorreRo.Core.ViewModels;

namespace NorreRo.Vsc.ViewModels
{
    public abstract class VsBaseViewModel : MiraCalBaseViewModel<IVsCertificate>
    {
        /// <summary>
        /// This constructor attaches no move-next check.
        /// </summary>
        protected VsBaseViewModel()
        {
        }

        protected VsBaseViewModel(IVsCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
            this.OnMovingNext += () =>
            {
                this.CurrentCertificate.Specification.VerifyChanges(this);
            };
        }

        public override void InitializeViewModel()
        {
            base.InitializeViewModel();
            this.UpdateTranslations(false);
        }
        
        public override bool GetUserAcceptance()
        {
            return true;
        }
    }
}
