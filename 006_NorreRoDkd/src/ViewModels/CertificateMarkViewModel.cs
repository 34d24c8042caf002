using NorreRo.Dkd.Models;

namespace NorreRo.Dkd.ViewModels
{
    /// <summary>
    /// The calibration mark the final screen shows: the accreditation number in its centre, the
    /// numbers entered above and below it.
    /// </summary>
    public class CertificateMarkViewModel
    {
        public CertificateMarkViewModel(IDkdCertificate certificate)
        {
            NumberTop = certificate.DkdNumberTop;
            NumberCenter = certificate.DkdNumberCenter;
            NumberBottom = certificate.DkdNumberBottom;
        }

        public string NumberTop { get; }

        public string NumberCenter { get; }

        public string NumberBottom { get; }
    }
}
