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
    }
}
