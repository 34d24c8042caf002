using System.Collections.Generic;
using System.Linq;
using NorreRo.Core.Models;
using NorreRo.Core.ViewModels;
using PRIRONOR.Certificates.Titrator.Models;

namespace NorreRo.Titrator.ViewModels
{
    /// <summary>
    /// A Titrator certificate screen (device, equipment selection, final).
    /// </summary>
    public abstract class TitratorBaseViewModel : MiraCalBaseViewModel<ITitratorCertificate>
    {
        protected TitratorBaseViewModel()
        {
        }

        protected TitratorBaseViewModel(ITitratorCertificate certificate, string screenName)
            : base(certificate, screenName)
        {
        }

        /// <summary> Titrator screens accept without asking the user. </summary>
        public override bool GetUserAcceptance()
        {
            return true;
        }

        /// <summary> A screen has no parent to report to. </summary>
        public override void UpdateParentErrors()
        {
        }

        public override void UpdateParentMessages()
        {
        }

        public override IEnumerable<Message> GetChildMessages()
        {
            return Enumerable.Empty<Message>();
        }
    }
}
