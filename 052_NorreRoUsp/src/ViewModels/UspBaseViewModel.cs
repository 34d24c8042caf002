using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.USP.Models;
using System.Linq.Expressions;
using NorreRo.Core.Models;

namespace NorreRo.Usp.ViewModels
{
    public abstract class UspBaseViewModel : MiraCalBaseViewModel<IUspCertificate>
    {
        protected UspBaseViewModel()
        {
            
        }

        protected UspBaseViewModel(IUspCertificate certificate, string screenName) : base(certificate, screenName)
        {
            // Every time the user moves on, the specification checks this screen for changes.
            OnMovingNext += ()=> CurrentCertificate.Specification.VerifyChanges(this);
        }
      
        /// <summary>
        /// USP screens name their translations by their screen name, as the other certificates' screens do.
        /// </summary>
        public override string TranslationName => ScreenName;

        /// <summary>
        /// USP screens always accept without asking the user.
        /// </summary>
        public override bool GetUserAcceptance()
        {
            return true;
        }
    }
}
