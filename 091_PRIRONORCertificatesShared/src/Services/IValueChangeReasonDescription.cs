/*
 * Declares a lookup that turns a value change reason into text.
 */
namespace PRIRONOR.Certificates.Shared.Services
{
    using PRIRONOR.Certificates.Shared.Enums;

    public interface IValueChangeReasonDescription
    {
        string GetDescription(ValueChangeReason reason);
    }
}
