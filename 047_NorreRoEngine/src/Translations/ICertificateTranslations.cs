/*
 * Changeable translation texts for a certificate: a title and a certificate name.
 */
using PRIRONOR.WPF.MVVM;

namespace NorreRo.Engine.Translations
{
    public interface ICertificateTranslations : IChangeable, IChangeableElement
    {
        string Title { get; set; }
        string CertificateName { get; set; }
    }
}
