/*
 * Creates method-selection certificate remarks view models from translations, with
 * confirmAvailable true when omitted. Release takes them back.
 */
using PRIRONOR.Translations;

namespace NorreRo.AWICC.Screens.MethodSelection.ViewModel.Factories
{
    public interface ICertificateRemarksFactory
    {
        MethodSelectionCertificateRemarksViewModel CreateMethodSelectionCertificateRemarks(Translation translations, bool confirmAvailable = true);

        void Release(MethodSelectionCertificateRemarksViewModel model);
    }
}
