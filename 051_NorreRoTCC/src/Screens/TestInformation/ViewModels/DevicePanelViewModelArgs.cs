using PRIRONOR.Certificates.DDD.Core.Application.Base;
using TestInformationScreenTranslations =
    PRIRONOR.Certificates.TCC.Application.TestInformation.Translations.TestInformationScreenTranslations;

namespace NorreRo.TCC.Screens.TestInformation.ViewModels
{
    /// <summary>
    /// Equality compares all three members, so replacing any one gives an unequal value.
    /// </summary>
    public record DevicePanelViewModelArgs(
        IRequestCourier Courier,
        Castle.Core.Logging.ILogger Logger,
        TestInformationScreenTranslations Translation);
}
