/*
 * Notification carrying the updated set of test types to perform.
 */
using MediatR;
using PRIRONOR.Certificates.Shared.Enums;

namespace PRIRONOR.Certificates.EP.Storage.Application.TestDetails.Events
{
    public class TestTypesChangedEvent : INotification
    {
        public TestTypes TestsToPerform { get; init; }
    }
}
