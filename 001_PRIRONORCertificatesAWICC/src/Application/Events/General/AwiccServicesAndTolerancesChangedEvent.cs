/*
 * MediatR notification carrying the services, the standard tolerance and the custom-tolerance
 * flag, so handlers receive all three in one message.
 */
using PRIRONOR.Certificates.AWICC.SharedTypes;
using MediatR;

namespace PRIRONOR.Certificates.AWICC.Application.Events.General
{
    public class AwiccServicesAndTolerancesChangedEvent : INotification
    {
        public AwiccServices Services { get; set; }
        public AwiccStandardTolerance StandardTolerance { get; set; }
        public bool UseCustomTolerance { get; set; }
    }
}
