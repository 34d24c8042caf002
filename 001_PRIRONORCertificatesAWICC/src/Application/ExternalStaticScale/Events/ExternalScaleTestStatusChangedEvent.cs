/*
 * Event specific to the external scale that derives from the shared test status change event and
 * adds no members.
 */
namespace PRIRONOR.Certificates.AWICC.Application.ExternalStaticScale.Events
{
    using Application.Events.Tests;

    public class ExternalScaleTestStatusChangedEvent : TestStatusChangedEvent
    {
    }
}
