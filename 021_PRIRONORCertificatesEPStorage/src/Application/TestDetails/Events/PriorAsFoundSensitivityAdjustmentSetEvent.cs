/*
 * Notification carrying the type of an adjustment made before the as-found stage, along with a
 * note about it.
 */
using MediatR;
using PRIRONOR.Certificates.EP.Storage.Models;

namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Events
{
    public class PriorAsFoundSensitivityAdjustmentSetEvent : INotification
    {
        public AdjustmentType Type { get; init; }
        public string Note { get; init; }
    }
}
