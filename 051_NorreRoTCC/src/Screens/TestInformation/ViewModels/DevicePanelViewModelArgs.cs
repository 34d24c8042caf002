/*
 * Groups a request courier, a Castle logger and the test-information screen translations into one
 * immutable argument object.
 */
using PRIRONOR.Certificates.DDD.Core.Application.Base;
using TestInformationScreenTranslations =
    NorreRo.TCC.Screens.TestInformation.TestInformationScreenTranslations;

namespace NorreRo.TCC.Screens.TestInformation.ViewModels
{
    /// <summary>
    /// As a positional record, two instances are equal when all three members are equal.
    /// </summary>
    public record DevicePanelViewModelArgs(
        IRequestCourier Courier,
        Castle.Core.Logging.ILogger Logger,
        TestInformationScreenTranslations Translation);
}
